using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;

#region class DetectionModel

internal sealed partial class DetectionModel
{
	#region methods

	/// <summary>
	/// True when a newer version of the bundle is installed.
	/// </summary>
	public bool IsNewerInstalled()
	{
		return _isNewer;
	}

	/// <summary>
	/// True when another version of the product's package is installed.
	/// </summary>
	public bool IsProductInstalled()
	{
		return _isProduct;
	}

	/// <summary>
	/// A related bundle of an older version gives Update, of the same version Reinstall; a newer
	/// one is remembered as a conflict.
	/// </summary>
	private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
	{
		_relatedBundleFound = true;
		RelatedBundleVersion = e.Version;
		if (e.Operation == RelatedOperation.Downgrade)
		{
			_isNewer = true;
		}
		else
		{
			_mode = e.Operation == RelatedOperation.None ? InstallMode.Reinstall : InstallMode.Update;
		}
	}

	/// <summary>
	/// The product's package found without a related bundle gives Change.
	/// </summary>
	private void OnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
	{
		_isProduct = true;
		_currentVersion = e.Version;
		if (e.Operation == RelatedOperation.Downgrade)
		{
			_isNewer = true;
		}
		if (!_relatedBundleFound)
		{
			_mode = InstallMode.Change;
		}
	}

	/// <summary>
	/// Tells the views the outcome, including the two flags the mode page reads.
	/// </summary>
	private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
	{
		OnPropertyChanged("Mode");
		OnPropertyChanged(StringResolver.es(-1741070562));
		OnPropertyChanged(StringResolver.es(-1741070560));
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
