/*
 * A setup bootstrapper that sets up a shared App object, wires its events, and then hands control
 * to App.Start. Run fills in the product's minimum update version, installer expiry, trial expiry
 * and prerequisite list, and hooks the two ValidateInstaller overloads and both finish-step
 * handlers. It then formats the installation info text and takes the finish-step control out of
 * the resources. All of this has to happen before App.Start, because the finish handlers read
 * finishStepScreen and App.RestartRequired, which the pre-step writes and the post-step reads.
 */
namespace WiSeVNC.Setup
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using DaldaLia.Data;
    using DaldaLia.Setup;
    using DaldaLia.Setup.Helpers;
    using DaldaLia.Setup.ViewModels;
    using DaldaLia.Windows;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public sealed class WixBA : BootstrapperApplication
    {
        /// <summary>
        /// Assigned in Run from the first child of the DockPanelFinish resource; both finish
        /// handlers read IsRebootNow and IsStartNow from it.
        /// </summary>
        private Setup.Controls.FinishSteps finishStepScreen;

        public WixBA()
        {
        }

        // Entry point that is called by the bootstrapper application.
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        protected override void Run()
        {
            // A negative value means the trial is used up; the same number is also the first
            // argument of the installation info format below.
            int days = WiSeVNC.Library.Registration.RegManager.Instance.Days;
            // Any Type that is neither Workstation nor DomainController is labelled Server.
            string installerInfo = WinOS.Build.ToString() + "-bit " + (WinOS.Type == WinOSType.Workstation ? "Workstation" : (WinOS.Type == WinOSType.DomainController ? "DomainController" : "Server"));
            string installerVersion = Utilities.GetVersion(typeof(WixBA), false);
            this.App = new App(this);
            this.App.Product.UpdateMinVersion = new Version("6.1");
            this.App.Product.InstallerExpired = new DateTime(2017, 7, 1);

            // TrialExpired is set only when days is negative, to the install date plus TrialDays;
            // otherwise it stays as App leaves it.
            if (days < 0)
            {
                this.App.Product.TrialExpired = WiSeVNC.Library.Registration.RegManager.Instance.InstallDate.AddDays(WiSeVNC.Library.Registration.RegManager.TrialDays);
            }

            // These Ids must match the literals compared in ValidateInstaller(PrerequisiteItem);
            // an item with any other Id gets no Status or Message.
            this.App.Product.Prerequisites = new PrerequisiteItems
            {
                new PrerequisiteItem
                {
                    Id = "WindowsVersion",
                    Rule = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_WinVersion
                },               
                new PrerequisiteItem
                {
                    Id = "RestartRequired",
                    Rule = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_RestartRequired
                }                
            };
            
            // Both events use ValidateInstaller, and the compiler binds each event to the overload
            // whose signature matches its delegate.
            this.App.ValidatePackage += ValidateInstaller;
            this.App.PrerequisiteCheckStepPostSteps += ValidateInstaller;   
            this.App.FinishStepPreSteps += this.FinishStepExecutePreSteps;
            this.App.FinishStepPostSteps += this.FinishStepExecutePostSteps;

            // The lookups below read from App.Resources, so the dictionary is merged first to make
            // its entries visible to them.
            this.App.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("Resource.xaml", UriKind.Relative)) as ResourceDictionary);

            // The stored template is replaced by its formatted result, with days as {0}, OS info
            // as {1} and installer version as {2}, so formatting it again would work on the
            // already-filled text.
            this.App.Resources["SetupInstallationInfo"] = string.Format(this.App.Resources["SetupInstallationInfo"] as string, days, installerInfo, installerVersion);

            var panelFinish = this.App.Resources["DockPanelFinish"] as DockPanel;

            // If the first child is not a FinishSteps, the cast gives null and the next line
            // throws.
            finishStepScreen = panelFinish.Children[0] as WiSeVNC.Setup.Controls.FinishSteps;

            finishStepScreen.Resources = this.App.Resources;

            this.App.Start();
        }

        /// <summary>
        /// Returns 0 if reading the registration days succeeds; if it throws, it logs the stack
        /// trace and returns 5002 instead of rethrowing.
        /// </summary>
        private int ValidateInstaller()
        {
            int installResult = 0;
            
            try
            {
                int days = WiSeVNC.Library.Registration.RegManager.Instance.Days;
                this.Engine.Log(LogLevel.Standard, string.Format("Evaluation days remaining: {0} day(s).", days));
            }
            catch (Exception exc)
            {
                installResult = 5002;
                this.Engine.Log(LogLevel.Standard, exc.StackTrace.ToString());
            }

            return installResult;
        }

        private void ValidateInstaller(PrerequisiteItem item)
        {
            if (item.Id == "WindowsVersion")
            {
                // The Windows check passes when either IsWin6 or IsWin10 is true.
                if (WinOS.IsWin6 || WinOS.IsWin10)
                {
                    item.Status = PrerequisiteCheckStatus.Pass;
                    item.Message = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_WinVersionPass;
                }
                else
                {
                    item.Status = PrerequisiteCheckStatus.Fail;
                    item.Message = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_WinVersionFail;
                }
            }
            else if (item.Id == "RestartRequired")
            {
                if (!this.App.RestartRequired)
                {
                    item.Status = PrerequisiteCheckStatus.Pass;
                    item.Message = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_RestartRequiredPass;
                }
                else
                {
                    item.Status = PrerequisiteCheckStatus.Fail;
                    item.Message = WiSeVNC.Setup.Properties.Strings.PrerequisiteCheckStep_RestartRequiredFail;
                }
            }
        }

        private void FinishStepExecutePreSteps()
        {
            if (!this.App.ShowFinishContent)
            {
                return;
            }

            // The user's reboot choice becomes RestartRequired, and the post-step checks that
            // value before starting the program.
            this.App.RestartRequired = this.finishStepScreen.IsRebootNow;
        }

        private void FinishStepExecutePostSteps()
        {
            if (!this.App.ShowFinishContent)
            {
                return;
            }

            // The program starts only if the user asked for it and no restart is pending.
            if (this.finishStepScreen.IsStartNow && !this.App.RestartRequired)
            {
                Process process = null;

                try
                {
                    string programPath = Environment.ExpandEnvironmentVariables("%programfiles%");
                    string installPath = this.App.InstallLocation;
                    // A trailing separator keeps the argument uniform, so C:\App becomes "/t
                    // "C:\App\\" /c": quoted for spaces, the separator doubled before the quote.
                    if (!installPath.EndsWith(@"\"))
                    {
                        installPath += @"\";
                    }

                    ProcessStartInfo startProgramInfo = new ProcessStartInfo();
                    startProgramInfo.CreateNoWindow = true;
                    startProgramInfo.RedirectStandardOutput = true;
                    startProgramInfo.RedirectStandardError = true;
                    // Setting UseShellExecute to false is required for the redirected output and
                    // error streams.
                    startProgramInfo.UseShellExecute = false;
                    // The executable lives under %programfiles% in a folder chosen by
                    // WinOS.Is64Bit.
                    startProgramInfo.FileName = programPath + (WinOS.Is64Bit ? @"\CymeNixVNClib3_x64.x64\WiSeVNC.exe" : @"\CymeNixVNClib3_x86.x86\WiSeVNC.exe");
                    startProgramInfo.Arguments = @"/t """ + installPath + @"\"" /c";
                    process = new Process();
                    process.StartInfo = startProgramInfo;
                    // The launch is not waited on; disposing the Process in finally releases the
                    // handle without ending the program, and any launch error is swallowed so the
                    // finish step still completes.
                    process.Start();
                }
                catch
                {
                    // Ignore all errors.
                }
                finally
                {
                    if (process != null)
                    {
                        process.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Null until Run creates it.
        /// </summary>
        private App App
        {
            get;
            set;
        }       
    }
}
