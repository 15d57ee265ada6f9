/*
 * Abstract base for the setup wizard's view models, holding the shared setup context, command
 * fields that derived classes fill lazily, the execute state recorded while planning, and the
 * platform names "x86" and "x64". Derived classes must supply the plan event handlers and step
 * navigation declared abstract here. The constructor starts a 100 ms dispatcher timer that calls
 * OnTimerTick on each tick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WiSeVNC.Setup.Properties;
using DaldaLia.Setup.Helpers;
using DaldaLia.Windows;

#region class SetupViewModelBase

internal abstract partial class SetupViewModelBase: INotifyPropertyChanged
{
	#region fields

	/// <summary>
	/// Protected so derived command properties can create each command once and cache it here.
	/// </summary>
	protected RelayCommand nextCommand;
	protected RelayCommand finishCommand;
	protected RelayCommand cancelCommand;
	protected RelayCommand backCommand;
	protected RelayCommand prerequisiteCheckCommand;
	/// <summary>
	/// Holds the enum's default until a plan handler records an action.
	/// </summary>
	protected ActionState executeState;

	private SetupContext _vm;
	private PropertyChangedEventHandler propertyChanged;

	/// <summary>
	/// Plain platform names that derived classes assign to the plan's Platform according to OS
	/// bitness.
	/// </summary>
	protected readonly string x86Platform = "x86";
	protected readonly string x64Platform = "x64";

	#endregion

	#region constructors

	public SetupViewModelBase(SetupContext vm)
	{
		_vm = vm;

		// A DispatcherTimer runs on the dispatcher of the creating thread, so these view models
		// are built on the UI thread to tick there.
		System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
		dt.Tick += new EventHandler(OnTimerTick);
		// TimeSpan(0,0,0,0,100) is 0 days, hours, minutes and seconds plus 100 ms, giving ten
		// ticks a second.
		dt.Interval = new TimeSpan(0,0,0,0,100);
		dt.Start();
	}

	#endregion

	#region methods

	/// <summary>
	/// Declared abstract so every view model supplies its own plan handling; derived constructors
	/// attach these to the bootstrapper.
	/// </summary>
	protected abstract void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e);
	protected abstract void OnPlanPackageComplete(object sender, PlanPackageCompleteEventArgs e);
	protected abstract void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e);
	protected abstract void OnPlanComplete(object sender, PlanCompleteEventArgs e);

	protected abstract bool CanStepBack(object obj);
	protected abstract void StepForward(object obj);

	#endregion

	#region properties

	public virtual RelayCommand PrerequisiteCheck
	{
		get
		{
			if (prerequisiteCheckCommand == null)
			{
				// Created on first read and reused after that.
				prerequisiteCheckCommand = new RelayCommand(CheckPrerequisites, CanCheckPrerequisites);
			}

			return prerequisiteCheckCommand;
		}
	}

	#endregion

	#region INotifyPropertyChanged Members

	public event PropertyChangedEventHandler PropertyChanged
	{
		add
		{
			// Lock-free subscribe: the combined delegate is published with CompareExchange only if
			// the field is unchanged, otherwise the loop retries.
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
