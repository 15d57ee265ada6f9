using System;
using System.IO;
using System.Reflection;
using Xunit;

// Registry, event log, sockets and services are shared by the whole test run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WiSeVNC.Tests
{
    /// <summary>
    /// Points Mono's emulated registry (both stores) and its event log at folders of this test
    /// run. Call it before the first registry or event log access.
    /// </summary>
    internal static class TestEnvironment
    {
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "wisevnc-tests-" + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "eventlog"));
            // Mono keeps HKEY_CURRENT_USER under $HOME/.mono/registry, which no variable moves.
            FieldInfo userStore = typeof(object).Assembly.GetType("Microsoft.Win32.KeyHandler").GetField("user_store", BindingFlags.Static | BindingFlags.NonPublic);
            userStore.SetValue(null, Path.Combine(Folder, "user"));
        }

        internal static void Prepare()
        {
        }
    }
}
