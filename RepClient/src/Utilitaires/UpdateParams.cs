using System.Collections.Generic;
using System.IO;
using TemplateObjet;

namespace RepClient.Utilitaires
{
	/// <summary>
	/// Paramètres passés à l'utilitaire de mise à jour (update.exe) : programme à relancer, archives
	/// à installer et service auquel se reconnecter.
	/// </summary>
	public class UpdateParams : SerializableXml<UpdateParams>
	{
		public enum ExecutingMethod
		{
			Polaris,
			Service
		}

		public string WorkingDir = "";
		public string ExeFullFile = "";
		public ExecutingMethod ExeMode;
		public string Host = "";
		public int Port;
		public string User = "";
		public string Password = "";
		public List<string> Patches = new List<string>();

		/// <summary>
		/// Écrit les paramètres dans un fichier temporaire et rend son chemin.
		/// </summary>
		public string SaveIntoArgsFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, ToXml());
			return file;
		}
	}
}
