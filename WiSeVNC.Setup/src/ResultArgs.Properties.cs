using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

#region class ResultArgs

internal sealed partial class ResultArgs
{
	#region properties

	public FilesInUseCollection FilesInUse
	{
		get { return filesInUse; }
		set { filesInUse = value; }
	}

	/// <summary>
	/// The answer handed back to the engine.
	/// </summary>
	public Result Result
	{
		get { return result; }
		set { result = value; }
	}

	#endregion
}

#endregion
