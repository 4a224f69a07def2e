namespace RepDaemon.WebService2.CoreAPI.Bdd
{
	/// <summary>
	/// Sauvegarde de la base lancée par le service (Bdd.LaunchBackup, Bdd.GetCurrentBackup) :
	/// le traitement qui la fait, son avancement (sur 100) et l'archive produite.
	/// </summary>
	public class BackupResponse
	{
		public string IdProcessus { get; set; }
		public int Done { get; set; }
		public string NomArchive { get; set; }
	}
}
