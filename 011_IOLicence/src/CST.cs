namespace IOLicence
{
	/// <summary>
	/// Droits des tâches planifiées, sous leurs noms courts.
	/// </summary>
	public static class CST
	{
		public const CSTRights Acces = CSTRights.Acces;
		public const CSTRights Creation = CSTRights.Creation;
		public const CSTRights Migration = CSTRights.Migration;
	}
}
