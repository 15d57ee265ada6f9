using DaldaLia.Setup.Helpers;

#region class InstallModeHandler

/// <summary>
/// Takes the mode that detection found into the plan and works out whether an installed version
/// stands in the way.
/// </summary>
internal sealed class InstallModeHandler
{
	private readonly SetupContext _vm;
	private bool _conflict;

	public InstallModeHandler(SetupContext vm)
	{
		_vm = vm;
	}

	/// <summary>
	/// True when a newer version is installed, or an older one below Product.UpdateMinVersion.
	/// </summary>
	public bool HasConflict
	{
		get
		{
			return _conflict;
		}
	}

	public void Update(object parameter)
	{
		DetectionModel detect = _vm.Detect;

		_vm.Plan.Mode = detect.Mode;
		_conflict = detect.IsNewerInstalled() ||
			(detect.Mode == InstallMode.Update && detect.RelatedBundleVersion < _vm.App.Product.UpdateMinVersion);
	}
}

#endregion
