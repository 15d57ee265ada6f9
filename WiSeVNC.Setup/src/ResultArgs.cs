/*
 * Event arguments pairing a files-in-use collection with a bootstrapper Result, which starts as
 * None.
 */
using System;

#region class ResultArgs

internal sealed partial class ResultArgs: EventArgs
{
	#region fields

	private FilesInUseCollection filesInUse;
	private Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result result;

	#endregion

	#region constructors

	public ResultArgs(FilesInUseCollection filesInUse)
	{
		FilesInUse = filesInUse;
		Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.None;
	}

	#endregion
}

#endregion
