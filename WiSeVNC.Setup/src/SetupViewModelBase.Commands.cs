using System;
using DaldaLia.Setup.Helpers;
using DaldaLia.Windows;
using WiSeVNC.Setup.Properties;

#region class SetupViewModelBase

internal abstract partial class SetupViewModelBase
{
	/// <summary>
	/// Windows Installer's code for a failed installation.
	/// </summary>
	private const int InstallFailure = 1603;

	#region methods

	protected SetupContext GetContext()
	{
		return _vm;
	}

	/// <summary>
	/// Sets the plan's action and so starts the engine's planning.
	/// </summary>
	public abstract void InitializePlan();

	protected abstract bool CanStepForward(object obj);
	protected abstract void StepBack(object obj);

	/// <summary>
	/// RelayCommand does not requery by itself: each tick asks the views to read CanExecute again.
	/// </summary>
	private void OnTimerTick(object sender, EventArgs e)
	{
		foreach (RelayCommand command in new RelayCommand[] { nextCommand, finishCommand, cancelCommand, backCommand, prerequisiteCheckCommand })
		{
			if (command != null)
			{
				command.OnCanExecuteChanged();
			}
		}
	}

	/// <summary>
	/// Runs every prerequisite through the App's post steps; an expired installer or a failed
	/// prerequisite keeps the wizard on this step, otherwise planning starts.
	/// </summary>
	private void CheckPrerequisites(object obj)
	{
		SetupContext context = GetContext();
		DaldaLia.Setup.Product product = context.App.Product;

		if (product.InstallerExpired != default(DateTime) && DateTime.Now > product.InstallerExpired)
		{
			context.Error.Code = InstallFailure;
			context.Error.Message = Strings.ExpiredInstallerStep_MessageMain;
			context.Step = SetupStep.Prerequisite;
			return;
		}

		context.IsPrerequisiteChecking = true;
		foreach (PrerequisiteItem item in product.Prerequisites)
		{
			item.Status = PrerequisiteCheckStatus.Run;
			context.App.RaisePrerequisiteCheck(item);
		}
		context.IsPrerequisiteChecking = false;
		context.Step = SetupStep.Prerequisite;

		if (context.IsPrerequisiteCheckPassed())
		{
			InitializePlan();
		}
	}

	private bool CanCheckPrerequisites(object obj)
	{
		SetupContext context = GetContext();

		return !context.IsPrerequisiteChecking &&
			(context.Step == SetupStep.Prerequisite || context.Step == SetupStep.Restore);
	}

	#endregion

	#region properties

	public abstract RelayCommand NextCommand { get; }

	public abstract RelayCommand FinishCommand { get; }

	#endregion
}

#endregion
