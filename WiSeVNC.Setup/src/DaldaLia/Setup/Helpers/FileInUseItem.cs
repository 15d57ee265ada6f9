namespace DaldaLia.Setup.Helpers
{
	/// <summary>
	/// A file or program that the installer found in use.
	/// </summary>
	internal sealed class FileInUseItem
	{
		public FileInUseItem(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
