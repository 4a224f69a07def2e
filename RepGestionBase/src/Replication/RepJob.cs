using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using DalvaFen;
using DalvaFen.Constantes;
using NetworkLayer.Comm;
using TemplateObjet;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Numéro généré pour une table (ou donnée nommée, portée par Tag).
	/// </summary>
	[Serializable]
	public class NoReturn
	{
		[XmlAttribute]
		public string Table;
		[XmlAttribute]
		public string No_Interne;
		/// <summary>
		/// Numéro magique de la ligne créée, quand l'instruction en portait un.
		/// </summary>
		[XmlIgnore]
		public uint? Magic;
		[XmlAttribute("Magic")]
		public string MagicTexte
		{
			get { return Magic?.ToString(System.Globalization.CultureInfo.InvariantCulture); }
			set { Magic = string.IsNullOrEmpty(value) ? (uint?)null : uint.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
		}
		public string Tag;

		public NoReturn() { }
		public NoReturn(string Table, string No_Interne, string Tag = null)
		{
			this.Table = Table;
			this.No_Interne = No_Interne;
			this.Tag = Tag;
		}
	}

	/// <summary>
	/// Numéros générés par un job, retournés au client dans la réponse (StrErr).
	/// </summary>
	[Serializable]
	public class NoReturns : SerializableXml<NoReturns>
	{
		public List<NoReturn> ListReturn = new List<NoReturn>();

		/// <summary>
		/// Premier numéro généré pour la table, null si aucun.
		/// </summary>
		public string ReturnNo_Interne(string Table)
		{
			return ReturnNoReturn(Table)?.No_Interne;
		}
		public NoReturn ReturnNoReturn(string Table)
		{
			return ListReturn.FirstOrDefault(r => r.Table == Table);
		}
		public void Add(NoReturns Autres)
		{
			if (Autres != null) ListReturn.AddRange(Autres.ListReturn);
		}
	}

	/// <summary>
	/// Job de réplication : les instructions envoyées au réplicateur (WRITEBASE) avec leur priorité,
	/// leur type, les magasins concernés et la transaction à laquelle elles appartiennent.
	/// </summary>
	[Serializable]
	public class RepJob : SerializableXml<RepJob>
	{
		public enum OperationWay
		{
			Replicated = 0,
			Autonomous = 1,
		}

		public Instructions Instructions = new Instructions();
		public RepPriorities Priority;
		public JobTypes JobType;
		public string[] No_Magasins = new string[] { };
		public string NomDeTransation = "";
		public OperationFlag F = OperationFlag.None;
		/// <summary>
		/// Empreinte des instructions, calculée par ComputeSecurity et contrôlée à l'exécution.
		/// </summary>
		public string Security;
		[XmlIgnore]
		public VNWCrypting RS = VNWCrypting.None;

		public RepJob() { }
		public RepJob(Instructions Instructions)
		{
			if (Instructions != null) this.Instructions.AddRange(Instructions);
		}
		public RepJob(Instruction Instruction)
		{
			if (Instruction != null) Instructions.Add(Instruction);
		}

		public void SetDifferee()
		{
			F |= OperationFlag.Differee;
		}

		string _Empreinte()
		{
			Instructions tmp = Instructions;
			// Les instructions des parties plus hautes (AddInheritance) sont connues par leur type.
			Type[] types = Types(tmp).Distinct().OrderBy(t => t.FullName).ToArray();
			string cle = string.Join(";", types.Select(t => t.AssemblyQualifiedName));
			XmlSerializer ser;
			lock (_Serialiseurs)
				if (!_Serialiseurs.TryGetValue(cle, out ser))
					_Serialiseurs[cle] = ser = new XmlSerializer(typeof(Instructions), types);
			using (var sw = new System.IO.StringWriter())
			{
				ser.Serialize(sw, tmp);
				using (SHA256 sha = SHA256.Create())
					return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(sw.ToString())));
			}
		}
		static readonly Dictionary<string, XmlSerializer> _Serialiseurs = new Dictionary<string, XmlSerializer>();
		static IEnumerable<Type> Types(Instructions Liste)
		{
			foreach (Instruction i in Liste)
			{
				yield return i.GetType();
				foreach (Type t in Types(i.Instructions))
					yield return t;
			}
		}
		public void ComputeSecurity()
		{
			Security = _Empreinte();
		}
		/// <summary>
		/// Le job reçu n'a pas été altéré depuis ComputeSecurity.
		/// </summary>
		public bool CheckSecurity()
		{
			return Security != null && Security == _Empreinte();
		}
	}

	/// <summary>
	/// Suite d'instructions exécutée directement sur une connexion (tâches du réplicateur).
	/// </summary>
	public class Operation
	{
		public Instructions Instructions = new Instructions();
		public RepPriorities Priority;

		public NoReturns TraitementOperation(ProgressTraitment Traitment, RepEnvironment RepEnvironment, DbConnection SqlConnection)
		{
			return new ContexteExecution(SqlConnection, RepEnvironment?.NUR ?? 0, Traitment).Executer(Instructions);
		}
		public NoReturns TraitementOperation(ContexteMetier ContexteMetier, RepEnvironment RepEnvironment = null, RepJob.OperationWay Way = RepJob.OperationWay.Replicated)
		{
			RepJob job = new RepJob(Instructions) { Priority = Priority };
			if (Way == RepJob.OperationWay.Autonomous)
				job.F |= OperationFlag.Differee;
			return ContexteMetier.SendToReplicateur(job);
		}
	}
}
