using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

#region class InstallInfoModel

internal sealed partial class InstallInfoModel
{
	#region methods

	/// <summary>
	/// Keeps the action and has the engine plan it; the plan events follow.
	/// </summary>
	public void SetAction(LaunchAction action)
	{
		_action = action;
		_vm.App.GetBootstrapper().Engine.Plan(_action);
	}

	private void OnPropertyChanged(string propertyName)
	{
		PropertyChangedEventHandler handler = propertyChanged;
		if (handler != null)
		{
			handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	#endregion
}

#endregion
