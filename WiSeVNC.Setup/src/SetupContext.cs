using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup;
using DaldaLia.Setup.Helpers;
using DaldaLia.Setup.ViewModels;
using DaldaLia.Windows;
using WiSeVNC.Setup.Properties;

#region class SetupContext

/// <summary>
/// The wizard's state and the DataContext of its pages: the current step, the models of
/// detection, plan and apply, and the rules that gate the steps.
/// </summary>
internal sealed class SetupContext: INotifyPropertyChanged
{
	#region fields

	/// <summary>
	/// Burn writes this manifest of the bundle next to the bootstrapper application's assembly.
	/// </summary>
	private const string ManifestFile = "BootstrapperApplicationData.xml";

	private readonly App _app;
	private readonly DetectionModel _detect;
	private readonly InstallInfoModel _plan;
	private readonly ProgressModel _apply;
	private readonly PlanViewModel _viewModel;
	private readonly ErrorInfo _error = new ErrorInfo();
	private SetupStep _step;
	private bool _isLicenseAgreed;
	private bool _isPrerequisiteChecking;
	private List<string> _packageIds;

	#endregion

	#region constructors

	public SetupContext(App app)
	{
		_app = app;
		// The models hook the bootstrapper's events as they are built, so all exist before the
		// App starts detection.
		_detect = new DetectionModel(this);
		_plan = new InstallInfoModel(this);
		_apply = new ProgressModel(this);
		_viewModel = new PlanViewModel(this);
		Mode = new InstallModeHandler(this);
	}

	#endregion

	public event PropertyChangedEventHandler PropertyChanged;

	#region properties

	public App App
	{
		get { return _app; }
	}

	public DetectionModel Detect
	{
		get { return _detect; }
	}

	public InstallInfoModel Plan
	{
		get { return _plan; }
	}

	public ProgressModel Apply
	{
		get { return _apply; }
	}

	/// <summary>
	/// The wizard's commands (navigation and the prerequisite check).
	/// </summary>
	public PlanViewModel ViewModel
	{
		get { return _viewModel; }
	}

	public ErrorInfo Error
	{
		get { return _error; }
	}

	public InstallModeHandler Mode { get; set; }

	public SetupStep Step
	{
		get { return _step; }
		set
		{
			_step = value;
			OnPropertyChanged("Step");
		}
	}

	public bool IsLicenseAgreed
	{
		get { return _isLicenseAgreed; }
		set
		{
			_isLicenseAgreed = value;
			OnPropertyChanged("IsLicenseAgreed");
		}
	}

	public bool IsPrerequisiteChecking
	{
		get { return _isPrerequisiteChecking; }
		set
		{
			_isPrerequisiteChecking = value;
			OnPropertyChanged("IsPrerequisiteChecking");
		}
	}

	#endregion

	#region methods

	public bool IsConflictResolved()
	{
		return !Mode.HasConflict;
	}

	/// <summary>
	/// A reinstall (repair) is valid only where the mode page offers it: no newer version and no
	/// product installed outside a bundle.
	/// </summary>
	public bool IsModifyValid()
	{
		return _plan.Mode != InstallMode.Reinstall || (!_detect.IsNewerInstalled() && !_detect.IsProductInstalled());
	}

	/// <summary>
	/// The packages of this bundle, as Burn's manifest lists them; none when there is no
	/// manifest.
	/// </summary>
	public ICollection<string> GetPackageIds()
	{
		if (_packageIds == null)
		{
			List<string> ids = new List<string>();
			string manifest = Path.Combine(Path.GetDirectoryName(typeof(SetupContext).Assembly.Location), ManifestFile);
			if (File.Exists(manifest))
			{
				XmlDocument document = new XmlDocument();
				document.Load(manifest);
				foreach (XmlElement package in document.GetElementsByTagName("WixPackageProperties"))
				{
					ids.Add(package.GetAttribute("Package"));
				}
			}
			_packageIds = ids;
		}
		return _packageIds;
	}

	/// <summary>
	/// A package fits this machine unless its id names the other platform.
	/// </summary>
	public bool IsPlatformPackage(string id)
	{
		string otherPlatform = WinOS.Is64Bit ? "x86" : "x64";
		return id.IndexOf(otherPlatform, StringComparison.OrdinalIgnoreCase) < 0;
	}

	/// <summary>
	/// Writes to Burn's log; a bootstrapper that Burn has not attached to an engine logs nothing.
	/// </summary>
	public void Log(string message)
	{
		Engine engine = _app.GetBootstrapper().Engine;
		if (engine != null)
		{
			engine.Log(LogLevel.Standard, message);
		}
	}

	/// <summary>
	/// True while no prerequisite has failed; the page then hides its notes.
	/// </summary>
	public bool IsPrerequisiteCheckPassed()
	{
		foreach (PrerequisiteItem item in _app.Product.Prerequisites)
		{
			if (item.Status == PrerequisiteCheckStatus.Fail)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The setup's text for a key, or the key itself where there is none.
	/// </summary>
	public string GetText(string key)
	{
		return Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
	}

	private void OnPropertyChanged(string propertyName)
	{
		PropertyChangedEventHandler handler = PropertyChanged;
		if (handler != null)
		{
			handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	#endregion
}

#endregion
