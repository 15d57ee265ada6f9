/*
 * Bindable holder for the install mode and the platform text shown during setup, keeping a
 * reference to the shared setup context. Both setters raise PropertyChanged only when the new
 * value differs, so bindings refresh just on real changes. Platform starts as the localized
 * unknown text and Mode as InstallMode.Unknown until they are assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;
using WiSeVNC.Setup.Properties;

#region class InstallInfoModel

internal sealed partial class InstallInfoModel: INotifyPropertyChanged
{
	#region fields

	private LaunchAction _action;
	private PropertyChangedEventHandler propertyChanged;

	private SetupContext _vm;
	private InstallMode _mode = InstallMode.Unknown;
	/// <summary>
	/// Shows the localized unknown text until a platform such as x86 or x64 is assigned.
	/// </summary>
	private string _platform = Strings.SetupView_Unknown;

	#endregion

	#region constructors

	public InstallInfoModel(SetupContext vm)
	{
		_vm = vm;
	}

	#endregion

	#region properties

	public InstallMode Mode
	{
		get
		{
			return _mode;
		}

		set
		{
			// Assigning the current mode again raises nothing.
			if (value != _mode)
			{
				_mode = value;
				OnPropertyChanged("Mode");
			}
		}
	}

	public string Platform
	{
		get
		{
			return _platform;
		}

		set
		{
			// String != compares contents, so assigning an equal string raises nothing.
			if (_platform != value)
			{
				_platform = value;
				OnPropertyChanged("Platform");
			}
		}
	}

	#endregion

	#region INotifyPropertyChanged Members

	public event PropertyChangedEventHandler PropertyChanged
	{
		add
		{
			// Lock-free subscribe: the combined delegate is published with CompareExchange only if
			// the field still holds the value read, and the loop retries after a concurrent
			// change.
			PropertyChangedEventHandler handler = propertyChanged;
			PropertyChangedEventHandler handler2;
			do
			{
				handler2 = handler;
				PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(
					handler2, value);
				handler = System.Threading.Interlocked.CompareExchange(
					ref propertyChanged, value2, handler2);
			}
			while (handler != handler2);
		}
		remove
		{
			PropertyChangedEventHandler handler = propertyChanged;
			PropertyChangedEventHandler handler2;
			do
			{
				handler2 = handler;
				PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(
					handler2, value);
				handler = System.Threading.Interlocked.CompareExchange(
					ref propertyChanged, value2, handler2);
			}
			while (handler != handler2);
		}
	}

	#endregion
}

#endregion
