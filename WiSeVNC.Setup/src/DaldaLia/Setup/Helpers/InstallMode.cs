namespace DaldaLia.Setup.Helpers
{
	/// <summary>
	/// What the setup does to an installed copy: Unknown when none is found.
	/// </summary>
	public enum InstallMode
	{
		Unknown,
		Change,
		Reinstall,
		Update
	}
}
