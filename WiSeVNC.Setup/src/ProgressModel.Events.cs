using System;
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;
using WiSeVNC.Setup.Properties;

#region class ProgressModel

internal sealed partial class ProgressModel
{
	#region methods

	/// <summary>
	/// Starts the engine's apply, unless the App's package validation answers with an error code.
	/// </summary>
	public void Start()
	{
		int code = _vm.App.RaiseValidatePackage();
		if (code != 0)
		{
			_vm.Error.Type = ErrorType.Apply;
			_vm.Error.Code = code;
			_vm.Error.Message = Strings.FatalErrorStep_MessageMain;
			_vm.Step = SetupStep.Prerequisite;
			return;
		}

		_vm.App.GetBootstrapper().Engine.Apply(_vm.App.WindowHandle);
	}

	/// <summary>
	/// The view's handler for files in use arrives through the EventRegistry.
	/// </summary>
	private void OnCallback(EventHandler<ResultArgs> handler)
	{
		MessageEvent += handler;
	}

	private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
	{
		_mainMessage = Strings.InstallationStep_MessageMain;
		_subMessage = Strings.InstallationStep_InitMessage;
		_detailMessage = string.Empty;
		_progress = 0;
		_cacheProgress = 0;
		_indeterminate = true;
		_restartRequired = false;
		OnPropertyChanged("MainMessage");
		OnPropertyChanged("SubMessage");
		OnPropertyChanged("ProgressPercentage");
	}

	private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
	{
		_indeterminate = false;
		_rebootRequired = _restartRequired || e.Restart != ApplyRestart.None;
		OnPropertyChanged("IsRebootRequired");
	}

	/// <summary>
	/// The overall progress of caching and executing together.
	/// </summary>
	private void OnProgress(object sender, ProgressEventArgs e)
	{
		_indeterminate = false;
		_progress = e.OverallPercentage;
		OnPropertyChanged("ProgressPercentage");
	}

	private void OnCacheBegin(object sender, CacheBeginEventArgs e)
	{
		_cacheProgress = 0;
	}

	private void OnCacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
	{
		_detailMessage = e.PackageOrContainerId;
	}

	private void OnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
	{
		_cacheProgress = e.OverallPercentage;
	}

	// Burn logs the outcome of each cached payload and package; the view shows no more of it.
	private void OnCacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
	{
	}

	private void OnCachePackageComplete(object sender, CachePackageCompleteEventArgs e)
	{
	}

	private void OnCacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
	{
	}

	private void OnCacheComplete(object sender, CacheCompleteEventArgs e)
	{
		_cacheProgress = 100;
	}

	private void OnExecuteBegin(object sender, ExecuteBeginEventArgs e)
	{
		_subMessage = Strings.InstallationStep_InstallInitialize;
		OnPropertyChanged("SubMessage");
	}

	private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
	{
		_detailMessage = e.PackageId;
	}

	private void OnExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
	{
		if (e.MessageType == InstallMessage.ActionStart)
		{
			_detailMessage = e.Message;
		}
	}

	/// <summary>
	/// The view decides what to do about the files in use; without a view the engine decides.
	/// </summary>
	private void OnExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs e)
	{
		FilesInUseCollection files = new FilesInUseCollection();
		foreach (string file in e.Files)
		{
			files.Add(new FileInUseItem(file));
		}

		ResultArgs args = new ResultArgs(files);
		EventHandler<ResultArgs> handler = MessageEvent;
		if (handler != null)
		{
			handler(this, args);
		}
		e.Result = args.Result;
	}

	private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
	{
		_subMessage = e.PackageId;
		OnPropertyChanged("SubMessage");
	}

	private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
	{
		if (e.Restart != ApplyRestart.None)
		{
			_restartRequired = true;
		}
	}

	private void OnExecutePatchTarget(object sender, ExecutePatchTargetEventArgs e)
	{
		_detailMessage = e.TargetProductCode;
	}

	private void OnExecuteComplete(object sender, ExecuteCompleteEventArgs e)
	{
		_detailMessage = string.Empty;
	}

	/// <summary>
	/// A payload missing from the local source is downloaded where the bundle names a source.
	/// </summary>
	private void OnResolveSource(object sender, ResolveSourceEventArgs e)
	{
		e.Result = string.IsNullOrEmpty(e.DownloadSource) ? Result.Ok : Result.Download;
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
