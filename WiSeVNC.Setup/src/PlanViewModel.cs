/*
 * Wizard view model for a fresh install. InitializePlan asks for the Install action, the
 * bootstrapper's plan events then pick a state for each package and record whether anything will
 * be installed, and OnPlanComplete opens the Welcome step or sends the user to the Prerequisite
 * step with error 5000. Next and Back walk Restore, Welcome, License, RelatedVersionConflict,
 * Modify, PreApply and Progress, where License appears only once a set trial expiry has passed.
 * Finish reuses the forward step.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;
using WiSeVNC.Setup.Properties;
using DaldaLia.Windows;

#region class PlanViewModel

internal sealed class PlanViewModel: SetupViewModelBase
{
	#region constructors

	public PlanViewModel(SetupContext vm)
		: base(vm)
	{
		// The plan handlers are attached here, so they must be in place before planning begins.
		GetContext().App.GetBootstrapper().PlanPackageBegin +=
			new EventHandler<PlanPackageBeginEventArgs>(OnPlanPackageBegin);

		GetContext().App.GetBootstrapper().PlanPackageComplete +=
			new EventHandler<PlanPackageCompleteEventArgs>(OnPlanPackageComplete);

		GetContext().App.GetBootstrapper().PlanRelatedBundle +=
			new EventHandler<PlanRelatedBundleEventArgs>(OnPlanRelatedBundle);

		GetContext().App.GetBootstrapper().PlanComplete +=
			new EventHandler<PlanCompleteEventArgs>(OnPlanComplete);
	}

	#endregion

	#region methods

	public override void InitializePlan()
	{
		// Only the launch action is chosen here; per-package choices come back through the plan
		// events handled below.
		GetContext().Plan.SetAction(LaunchAction.Install);
	}

	#endregion

	#region properties

	public override RelayCommand NextCommand
	{
		get
		{
			if (nextCommand == null)
			{
				// Built on first read and cached in the base field, so every binding gets the same
				// command.
				nextCommand = new RelayCommand(StepForward, CanStepForward);
			}

			return nextCommand;
		}
	}

	public RelayCommand BackCommand
	{
		get
		{
			if (backCommand == null)
			{
				backCommand = new RelayCommand(StepBack, CanStepBack);
			}

			return backCommand;
		}
	}

	public override RelayCommand FinishCommand
	{
		get
		{
			if (finishCommand == null)
			{
				// Finish uses the same handlers as Next, so it acts as one more forward step.
				finishCommand = new RelayCommand(StepForward, CanStepForward);
			}

			return finishCommand;
		}
	}

	#endregion

	#region plan event handlers

	protected override void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
	{
		SetupContext context = GetContext();

		// Logs the package id, requested state and result as received, before they are overridden
		// below.
		context.Log(string.Format(StringResolver.Get(-1741062512), e.PackageId, e.State, e.Result));

		// Packages known to the context are requested: the platform package present, which also
		// fixes the plan platform by OS bitness, and every other one absent; packages outside the
		// context get None.
		if (context.GetPackageIds().Contains(e.PackageId))
		{
			if (context.IsPlatformPackage(e.PackageId))
			{
				context.Plan.Platform = WinOS.Is64Bit ? x64Platform : x86Platform;
				e.State = RequestState.Present;
			}
			else
			{
				e.State = RequestState.Absent;
			}
		}
		else
		{
			e.State = RequestState.None;
		}

		// Ok accepts the state chosen above.
		e.Result = Result.Ok;
	}

	protected override void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
	{
		// A related bundle also fixes the plan platform from the OS bitness, 64-bit giving "x64"
		// and otherwise "x86".
		GetContext().Plan.Platform = WinOS.Is64Bit ? x64Platform : x86Platform;
		e.Result = Result.Ok;
	}

	protected override void OnPlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
	{
		// Only an Install action is recorded and nothing resets it here, so one installing package
		// among many is enough for OnPlanComplete to continue.
		if (e.Execute == ActionState.Install)
		{
			executeState = e.Execute;
		}
	}

	protected override void OnPlanComplete(object sender, PlanCompleteEventArgs e)
	{
		SetupContext context = GetContext();

		if (executeState == ActionState.Install)
		{
			// Clearing the agreement keeps Next disabled on Welcome, since CanStepForward returns
			// IsLicenseAgreed there.
			context.IsLicenseAgreed = false;
			context.Step = SetupStep.Welcome;
		}
		else
		{
			int errorCode = 5000;

			context.Error.Type = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorType.WindowsInstaller;
			context.Error.Code = errorCode;
			// The message is looked up in the string resources under a key built from the error
			// code.
			context.Error.Message = Strings.ResourceManager.GetString(string.Format(StringResolver.Get(-1741063018), errorCode));
			context.Step = SetupStep.Prerequisite;
		}
	}

	#endregion

	#region command handlers

	protected override bool CanStepBack(object obj)
	{
		SetupStep step = GetContext().Step;

		// Restore, Progress and every other step are left out, so Back is disabled there.
		return step == SetupStep.PreApply ||
			step == SetupStep.Modify ||
			step == SetupStep.RelatedVersionConflict ||
			step == SetupStep.License ||
			step == SetupStep.Welcome;
	}

	protected override void StepBack(object obj)
	{
		SetupContext context = GetContext();

		// Back mirrors Next: PreApply goes to Modify, Modify to RelatedVersionConflict, which
		// returns to License only if a trial expiry is set and past, otherwise to Welcome; License
		// goes to Welcome and Welcome to Restore.
		if (context.Step == SetupStep.PreApply)
		{
			context.Step = SetupStep.Modify;
		}
		else if (context.Step == SetupStep.Modify)
		{
			context.Step = SetupStep.RelatedVersionConflict;
		}
		else if (context.Step == SetupStep.RelatedVersionConflict &&
			context.App.Product.TrialExpired != default(DateTime) &&
			DateTime.Now > context.App.Product.TrialExpired)
		{
			context.Step = SetupStep.License;
		}
		else if (context.Step == SetupStep.RelatedVersionConflict)
		{
			context.Step = SetupStep.Welcome;
		}
		else if (context.Step == SetupStep.License)
		{
			context.Step = SetupStep.Welcome;
		}
		else if (context.Step == SetupStep.Welcome)
		{
			// Going back to Restore first replaces the context's mode with a new handler.
			context.Mode = new InstallModeHandler(context);
			context.Step = SetupStep.Restore;
		}
	}

	protected override bool CanStepForward(object obj)
	{
		SetupContext context = GetContext();

		// Each step has its own gate; any step not listed, Progress included, returns false and so
		// disables Next and Finish.
		if (context.Step == SetupStep.Restore)
		{
			return true;
		}

		if (context.Step == SetupStep.Welcome)
		{
			return context.IsLicenseAgreed;
		}

		if (context.Step == SetupStep.License)
		{
			return true;
		}

		if (context.Step == SetupStep.RelatedVersionConflict)
		{
			return context.IsConflictResolved();
		}

		if (context.Step == SetupStep.Modify)
		{
			return context.IsModifyValid();
		}

		if (context.Step == SetupStep.PreApply)
		{
			return true;
		}

		return false;
	}

	protected override void StepForward(object obj)
	{
		SetupContext context = GetContext();

		// default(DateTime) means no expiry is set. With an expiry set in the past the path is
		// Welcome, License, RelatedVersionConflict; with none it is Welcome,
		// RelatedVersionConflict.
		if (context.Step == SetupStep.Welcome &&
			context.App.Product.TrialExpired != default(DateTime) &&
			DateTime.Now > context.App.Product.TrialExpired)
		{
			context.Step = SetupStep.License;
		}
		else if (context.Step == SetupStep.Welcome)
		{
			context.Step = SetupStep.RelatedVersionConflict;
			// Mode.Update is called on each forward entry into RelatedVersionConflict, from
			// Welcome or License, but not when Back returns there from Modify.
			context.Mode.Update(null);
		}
		else if (context.Step == SetupStep.License)
		{
			context.Step = SetupStep.RelatedVersionConflict;
			context.Mode.Update(null);
		}
		else if (context.Step == SetupStep.RelatedVersionConflict)
		{
			context.Step = SetupStep.Modify;
		}
		else if (context.Step == SetupStep.Modify)
		{
			context.Step = SetupStep.PreApply;
		}
		else if (context.Step == SetupStep.PreApply)
		{
			// The step switches to Progress before Apply starts.
			context.Step = SetupStep.Progress;
			context.Apply.Start();
		}
	}

	#endregion
}

#endregion
