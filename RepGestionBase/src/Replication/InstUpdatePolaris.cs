using System;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Demande de mise à jour du programme (ParamMajPolaris en XML) : gardée dans internaldatas
	/// sous POLARIS_UPDATE, où le programme la relit à la connexion.
	/// </summary>
	[Serializable]
	public class InstUpdatePolaris : Instruction
	{
		public string Params;

		public InstUpdatePolaris() { }
		public InstUpdatePolaris(string Params) : base("internaldatas")
		{
			this.Params = Params;
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			Contexte.Executer("INSERT INTO internaldatas (data_name, data_value) VALUES ('POLARIS_UPDATE', @p0) ON CONFLICT (data_name) DO UPDATE SET data_value = EXCLUDED.data_value", new object[] { Params });
		}
	}
}
