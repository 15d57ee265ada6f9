using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DaldaLia.Windows;
using WiSeVNC.Service.WCF;
using Xunit;

namespace WiSeVNC.Tests.Service
{
    public class ServiceStartTests
    {
        [Fact]
        public async Task MonoServiceRunsOnStartUntilTheHiddenResourcesStopIt()
        {
            TestEnvironment.Prepare();
            string folder = Path.Combine(TestEnvironment.Folder, "service");
            Directory.CreateDirectory(folder);
            ProcessStartInfo start = new ProcessStartInfo("mono-service",
                "--no-daemon -l:\"" + Path.Combine(folder, "lock") + "\" \"" + typeof(Contract).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(folder, "eventlog");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
            // Mono's trace of this exception shows where OnStart stopped; the log stays empty.
            start.EnvironmentVariables["MONO_ENV_OPTIONS"] = "--trace=E:System.Resources.MissingManifestResourceException";

            using (Process service = Process.Start(start))
            {
                Task<string> trace = service.StandardOutput.ReadToEndAsync();
                if (!service.WaitForExit(60000))
                {
                    Process.Start("kill", "-TERM " + File.ReadAllText(Path.Combine(folder, "lock")).Trim()).WaitForExit();
                    Assert.True(service.WaitForExit(60000), "no stop on SIGTERM");
                }
                // As root OnStart passes the account check and stops at its first DefaultValues lookup.
                string output = await trace;
                Assert.Contains("at DefaultValues.DefaultProtocol ()", output);
                Assert.Contains("at WindowsServiceHost.OnStart", output);
                Assert.Empty(Directory.GetFiles(folder, "*.log", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void AgentKeeperWaitsUntilStopWhereThereIsNoSessionApi()
        {
            TestEnvironment.Prepare();
            Log.Source = "WiSeVNC.Tests";
            Thread keeper = new Thread(UserSessionManager.GetInstance().Run);
            keeper.Start();

            Assert.False(keeper.Join(1000));
            UserSessionManager.GetInstance().Stop();
            Assert.True(keeper.Join(10000));
        }
    }
}
