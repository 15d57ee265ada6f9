/*
 * Holds what the bootstrapper's detect phase found: related bundle, versions, whether it is newer,
 * and the resulting install mode. The constructor takes the shared setup context and subscribes
 * three detect events on its bootstrapper, so detection results arrive through those handlers.
 * Mode is read-only from outside. RelatedBundleVersion raises PropertyChanged only when the value
 * really changes. Listeners attach through a lock-free add/remove on PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;

#region class DetectionModel

internal sealed partial class DetectionModel: INotifyPropertyChanged
{
	#region fields

	private bool _relatedBundleFound;
	/// <summary>
	/// Starts as new Version(), that is 0.0, instead of null, so readers never see null before
	/// detection assigns a version.
	/// </summary>
	private Version _relatedBundleVersion = new Version();
	private bool _isNewer;
	private Version _currentVersion = new Version();
	private bool _isProduct;
	private InstallMode _mode = InstallMode.Unknown;

	private SetupContext _vm;
	private PropertyChangedEventHandler propertyChanged;

	#endregion

	#region constructors

	public DetectionModel(SetupContext vm)
	{
		_vm = vm;

		// Events raised before this constructor runs are not received, so the model has to be
		// built before detection starts.
		_vm.App.GetBootstrapper().DetectRelatedBundle +=
			new EventHandler<DetectRelatedBundleEventArgs>(OnDetectRelatedBundle);

		_vm.App.GetBootstrapper().DetectRelatedMsiPackage +=
			new EventHandler<DetectRelatedMsiPackageEventArgs>(OnDetectRelatedMsiPackage);

		_vm.App.GetBootstrapper().DetectComplete +=
			new EventHandler<DetectCompleteEventArgs>(OnDetectComplete);
	}

	#endregion

	#region properties

	public InstallMode Mode
	{
		get
		{
			return _mode;
		}
	}

	public Version RelatedBundleVersion
	{
		get
		{
			return _relatedBundleVersion;
		}

		private set
		{
			// System.Version overloads != to compare values, so assigning an equal version, for
			// example 1.2 over 1.2, raises no notification.
			if (_relatedBundleVersion != value)
			{
				_relatedBundleVersion = value;
				OnPropertyChanged("RelatedBundleVersion");
			}
		}
	}

	#endregion

	#region INotifyPropertyChanged Members

	public event PropertyChangedEventHandler PropertyChanged
	{
		add
		{
			// The loop reads the current delegate, builds the combined list and publishes it with
			// CompareExchange only if no other thread changed the field in between; otherwise it
			// retries with the newer value.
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
