using System;
using System.IO;
using DaldaLia.Setup;
using DaldaLia.Setup.Helpers;
using DaldaLia.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace WiSeVNC.Tests.Setup
{
    /// <summary>
    /// The wizard's rules as the bootstrapper's events and the window's commands drive them. Burn
    /// and WPF do not run here: the events are raised through a bootstrapper application that no
    /// engine is attached to, so a step that reached the engine would throw.
    /// </summary>
    public class PlanViewModelTests
    {
        private sealed class Bootstrapper : BootstrapperApplication
        {
            protected override void Run()
            {
            }

            public void Raise(PlanPackageBeginEventArgs e) { OnPlanPackageBegin(e); }

            public void Raise(PlanPackageCompleteEventArgs e) { OnPlanPackageComplete(e); }

            public void Raise(PlanCompleteEventArgs e) { OnPlanComplete(e); }

            public void Raise(DetectRelatedBundleEventArgs e) { OnDetectRelatedBundle(e); }
        }

        private readonly Bootstrapper ba = new Bootstrapper();
        private readonly App app;
        private readonly SetupContext context;

        public PlanViewModelTests()
        {
            app = new App(ba);
            context = app.Context;
        }

        [Fact]
        public void PlanRequestsThePackagesOfThisPlatformAndRemovesTheOthers()
        {
            string own = WinOS.Is64Bit ? "WiSeVNC_x64" : "WiSeVNC_x86";
            string other = WinOS.Is64Bit ? "WiSeVNC_x86" : "WiSeVNC_x64";
            string manifest = Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "BootstrapperApplicationData.xml");
            File.WriteAllText(manifest, "<BootstrapperApplicationData xmlns=\"http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData\">"
                + "<WixPackageProperties Package=\"" + own + "\" /><WixPackageProperties Package=\"" + other + "\" /></BootstrapperApplicationData>");
            try
            {
                PlanPackageBeginEventArgs ownPackage = new PlanPackageBeginEventArgs(own, RequestState.None);
                PlanPackageBeginEventArgs otherPackage = new PlanPackageBeginEventArgs(other, RequestState.Present);
                PlanPackageBeginEventArgs unlisted = new PlanPackageBeginEventArgs("Unlisted", RequestState.Present);
                ba.Raise(ownPackage);
                ba.Raise(otherPackage);
                ba.Raise(unlisted);

                Assert.Equal(RequestState.Present, ownPackage.State);
                Assert.Equal(RequestState.Absent, otherPackage.State);
                Assert.Equal(RequestState.None, unlisted.State);
                Assert.Equal(WinOS.Is64Bit ? "x64" : "x86", context.Plan.Platform);
            }
            finally
            {
                File.Delete(manifest);
            }
        }

        [Fact]
        public void PlanCompleteWelcomesAnInstallAndReportsAPlanWithoutOne()
        {
            context.IsLicenseAgreed = true;
            ba.Raise(new PlanPackageCompleteEventArgs("WiSeVNC_x64", 0, PackageState.Absent, RequestState.Present, ActionState.Install, ActionState.Uninstall));
            ba.Raise(new PlanCompleteEventArgs(0));
            Assert.Equal(SetupStep.Welcome, context.Step);
            Assert.False(context.IsLicenseAgreed);

            SetupContext nothingToInstall = new App(new Bootstrapper()).Context;
            ((Bootstrapper)nothingToInstall.App.GetBootstrapper()).Raise(new PlanCompleteEventArgs(0));
            Assert.Equal(SetupStep.Prerequisite, nothingToInstall.Step);
            Assert.Equal(ErrorType.WindowsInstaller, nothingToInstall.Error.Type);
            Assert.Equal(5000, nothingToInstall.Error.Code);
        }

        [Fact]
        public void NextLeadsFromWelcomeToTheConflictStepOnceTheLicenceIsAgreedAndBackReturns()
        {
            context.Step = SetupStep.Welcome;
            Assert.False(context.ViewModel.NextCommand.CanExecute(null));

            context.IsLicenseAgreed = true;
            context.ViewModel.NextCommand.Execute(null);
            Assert.Equal(SetupStep.RelatedVersionConflict, context.Step);

            context.ViewModel.BackCommand.Execute(null);
            Assert.Equal(SetupStep.Welcome, context.Step);
        }

        [Fact]
        public void AnExpiredTrialPutsTheLicenceStepBetweenWelcomeAndConflict()
        {
            app.Product.TrialExpired = DateTime.Now.AddDays(-1);
            context.Step = SetupStep.Welcome;
            context.IsLicenseAgreed = true;

            context.ViewModel.FinishCommand.Execute(null);
            Assert.Equal(SetupStep.License, context.Step);
            context.ViewModel.FinishCommand.Execute(null);
            Assert.Equal(SetupStep.RelatedVersionConflict, context.Step);
            context.ViewModel.BackCommand.Execute(null);
            Assert.Equal(SetupStep.License, context.Step);
        }

        [Theory]
        [InlineData(RelatedOperation.Downgrade, "7.0", false)]
        [InlineData(RelatedOperation.MajorUpgrade, "6.0", false)]
        [InlineData(RelatedOperation.MajorUpgrade, "6.2", true)]
        public void ConflictStepBlocksANewerOrTooOldInstalledVersion(RelatedOperation operation, string installed, bool resolved)
        {
            Version version = new Version(installed);
            app.Product.UpdateMinVersion = new Version("6.1");
            ba.Raise(new DetectRelatedBundleEventArgs("{0}", RelationType.Upgrade, null, true, (long)version.Major << 48 | (long)version.Minor << 32, operation));
            context.Step = SetupStep.Welcome;
            context.IsLicenseAgreed = true;

            context.ViewModel.FinishCommand.Execute(null);
            Assert.Equal(SetupStep.RelatedVersionConflict, context.Step);
            Assert.Equal(resolved, context.ViewModel.FinishCommand.CanExecute(null));
        }

        [Fact]
        public void ApplyDoesNotStartWhenPackageValidationFails()
        {
            app.ValidatePackage += () => 5002;
            context.Step = SetupStep.PreApply;

            context.ViewModel.FinishCommand.Execute(null);

            Assert.Equal(SetupStep.Prerequisite, context.Step);
            Assert.Equal(5002, context.Error.Code);
        }

        [Fact]
        public void PrerequisiteCheckStaysOnItsStepWhenAnItemFailsOrTheInstallerExpired()
        {
            PrerequisiteItem item = new PrerequisiteItem { Id = "WindowsVersion" };
            app.Product.Prerequisites.Add(item);
            app.PrerequisiteCheckStepPostSteps += checkedItem => checkedItem.Status = PrerequisiteCheckStatus.Fail;

            context.ViewModel.PrerequisiteCheck.Execute(null);
            Assert.Equal(PrerequisiteCheckStatus.Fail, item.Status);
            Assert.False(context.IsPrerequisiteCheckPassed());
            Assert.Equal(SetupStep.Prerequisite, context.Step);

            item.Status = PrerequisiteCheckStatus.Unknown;
            app.Product.InstallerExpired = new DateTime(2017, 7, 1);
            context.ViewModel.PrerequisiteCheck.Execute(null);
            Assert.Equal(PrerequisiteCheckStatus.Unknown, item.Status);
            Assert.NotEqual(0, context.Error.Code);
        }
    }
}
