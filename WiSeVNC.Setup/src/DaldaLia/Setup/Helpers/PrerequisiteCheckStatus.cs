namespace DaldaLia.Setup.Helpers
{
	public enum PrerequisiteCheckStatus
	{
		Unknown,
		Run,
		Pass,
		Warn,
		Fail
	}
}
