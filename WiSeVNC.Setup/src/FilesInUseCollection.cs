/*
 * Observable collection of file-in-use items, adding nothing to its base; ResultArgs carries one
 * instance.
 */
using DaldaLia.Setup.Helpers;
using DaldaLia.Data;
using System.Diagnostics;

#region class FilesInUseCollection

[DebuggerTypeProxy(typeof(FilesInUseCollection))]
internal sealed class FilesInUseCollection: ObservableCollectionBase<FileInUseItem>
{
	#region constructors

	public FilesInUseCollection()
	{
	}

	#endregion
}

#endregion
