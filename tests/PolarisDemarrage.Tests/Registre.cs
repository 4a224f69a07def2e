using System;
using System.IO;

namespace PolarisDemarrage.Tests
{
	/// <summary>
	/// Le registre que Mono donne au processus (MONO_REGISTRY_PATH), posé avant tout accès : le
	/// moteur Visual C++ que le programme vérifie au démarrage y est présent, et la vue 32 bits (Wow6432Node)
	/// de tout Windows 64 bits, comme le fait start.sh.
	/// </summary>
	static class Registre
	{
		static bool _Fait;

		public static void Preparer()
		{
			if (_Fait)
				return;
			_Fait = true;
			string registre = Path.Combine(Path.GetTempPath(), "polaris-registre-" + Guid.NewGuid().ToString("N"));
			foreach (string arch in new[] { "x64", "x86" })
			{
				string cle = Path.Combine(registre, "LocalMachine", "software", "microsoft", "visualstudio", "14.0", "vc", "runtimes", arch);
				Directory.CreateDirectory(cle);
				File.WriteAllText(Path.Combine(cle, "values.xml"), "<values>\n<value name=\"Installed\"\ntype=\"int\">1</value>\n</values>\n");
			}
			Directory.CreateDirectory(Path.Combine(registre, "LocalMachine", "software", "wow6432node"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registre);
		}
	}
}
