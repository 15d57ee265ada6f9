/*
 * Tracks the apply phase for display: the caption and messages, overall and cache percentages, and
 * whether a restart or reboot is needed. The constructor registers a callback with EventRegistry
 * and subscribes to the bootstrapper's apply, cache, execute and resolve-source events, whose
 * handlers fill these fields. Readers get main and sub message, percentage and the reboot flag
 * through read-only properties. Text starts empty and numbers at zero, so bindings show nothing
 * before apply begins. A private handler field carries ResultArgs, pairing a files-in-use list
 * with a result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WiSeVNC.Setup.Properties;
using DaldaLia.Setup.Helpers;

#region class ProgressModel

internal sealed partial class ProgressModel: INotifyPropertyChanged
{
	#region fields

	/// <summary>
	/// Text fields start as string.Empty rather than null, so bound text shows as blank.
	/// </summary>
	private string _caption = string.Empty;
	private string _detailMessage = string.Empty;
	private string _mainMessage = string.Empty;
	private string _subMessage = string.Empty;
	private int _progress;
	private bool _indeterminate;
	private bool _restartRequired;
	private bool _rebootRequired;
	/// <summary>
	/// Cache progress is kept apart from _progress, which is what ProgressPercentage exposes.
	/// </summary>
	private int _cacheProgress;

	/// <summary>
	/// Held as a private delegate field of ResultArgs rather than a public event.
	/// </summary>
	private EventHandler<ResultArgs> MessageEvent;
	private PropertyChangedEventHandler propertyChanged;

	private SetupContext _vm;

	#endregion

	#region constructors

	public ProgressModel(SetupContext vm)
	{
		_vm = vm;

		// The callback goes to EventRegistry in addition to the bootstrapper subscriptions below.
		EventRegistry.Register(new CallbackHandler(OnCallback));

		// All subscriptions are made here, so the model must exist before Apply starts or early
		// events such as ApplyBegin are missed.
		_vm.App.GetBootstrapper().ApplyBegin +=
			new EventHandler<ApplyBeginEventArgs>(OnApplyBegin);

		_vm.App.GetBootstrapper().ApplyComplete +=
			new EventHandler<ApplyCompleteEventArgs>(OnApplyComplete);

		_vm.App.GetBootstrapper().Progress +=
			new EventHandler<ProgressEventArgs>(OnProgress);

		_vm.App.GetBootstrapper().CacheBegin +=
			new EventHandler<CacheBeginEventArgs>(OnCacheBegin);

		_vm.App.GetBootstrapper().CacheAcquireBegin +=
			new EventHandler<CacheAcquireBeginEventArgs>(OnCacheAcquireBegin);

		_vm.App.GetBootstrapper().CacheAcquireProgress +=
			new EventHandler<CacheAcquireProgressEventArgs>(OnCacheAcquireProgress);

		_vm.App.GetBootstrapper().CacheAcquireComplete +=
			new EventHandler<CacheAcquireCompleteEventArgs>(OnCacheAcquireComplete);

		_vm.App.GetBootstrapper().CachePackageComplete +=
			new EventHandler<CachePackageCompleteEventArgs>(OnCachePackageComplete);

		_vm.App.GetBootstrapper().CacheVerifyComplete +=
			new EventHandler<CacheVerifyCompleteEventArgs>(OnCacheVerifyComplete);

		_vm.App.GetBootstrapper().CacheComplete +=
			new EventHandler<CacheCompleteEventArgs>(OnCacheComplete);

		_vm.App.GetBootstrapper().ExecuteBegin +=
			new EventHandler<ExecuteBeginEventArgs>(OnExecuteBegin);

		_vm.App.GetBootstrapper().ExecuteProgress +=
			new EventHandler<ExecuteProgressEventArgs>(OnExecuteProgress);

		_vm.App.GetBootstrapper().ExecuteMsiMessage +=
			new EventHandler<ExecuteMsiMessageEventArgs>(OnExecuteMsiMessage);

		_vm.App.GetBootstrapper().ExecuteFilesInUse +=
			new EventHandler<ExecuteFilesInUseEventArgs>(OnExecuteFilesInUse);

		_vm.App.GetBootstrapper().ExecutePackageBegin +=
			new EventHandler<ExecutePackageBeginEventArgs>(OnExecutePackageBegin);

		_vm.App.GetBootstrapper().ExecutePackageComplete +=
			new EventHandler<ExecutePackageCompleteEventArgs>(OnExecutePackageComplete);

		_vm.App.GetBootstrapper().ExecutePatchTarget +=
			new EventHandler<ExecutePatchTargetEventArgs>(OnExecutePatchTarget);

		_vm.App.GetBootstrapper().ExecuteComplete +=
			new EventHandler<ExecuteCompleteEventArgs>(OnExecuteComplete);

		_vm.App.GetBootstrapper().ResolveSource +=
			new EventHandler<ResolveSourceEventArgs>(OnResolveSource);
	}

	#endregion

	#region properties

	public string MainMessage
	{
		get
		{
			return _mainMessage;
		}
	}

	public string SubMessage
	{
		get
		{
			return _subMessage;
		}
	}

	/// <summary>
	/// Returns the overall progress only, not _cacheProgress.
	/// </summary>
	public int ProgressPercentage
	{
		get
		{
			return _progress;
		}
	}

	/// <summary>
	/// Exposes _rebootRequired only; _restartRequired is tracked separately and not exposed here.
	/// </summary>
	public bool IsRebootRequired
	{
		get
		{
			return _rebootRequired;
		}
	}

	#endregion

	#region INotifyPropertyChanged Members

	public event PropertyChangedEventHandler PropertyChanged
	{
		add
		{
			// Lock-free subscribe: CompareExchange publishes the combined delegate only if no
			// other thread changed the field, otherwise the loop retries.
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
