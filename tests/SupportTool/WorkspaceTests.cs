using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DaldaLia.SupportTool.Helpers;
using Microsoft.Win32;
using Xunit;

namespace WiSeVNC.Tests.SupportTool
{
    /// <summary>
    /// The workspace as the support tool runs it, less the window: WPF does not run on Mono, so the
    /// tests call the tabs' Refresh, Save and Load on the thread that made the view model.
    /// </summary>
    public sealed class WorkspaceTests
    {
        private readonly string folder = Path.Combine(TestEnvironment.Folder, "supporttool-" + Guid.NewGuid().ToString("N"));

        public WorkspaceTests()
        {
            TestEnvironment.Prepare();
            Directory.CreateDirectory(folder);
        }

        private WorkspaceViewModel Workspace(string package, params string[] options)
        {
            return new WorkspaceViewModel(new[] { "/automate", "/file=" + Path.Combine(folder, package) }.Concat(options).ToArray());
        }

        private static string Dump(WorkspaceTab tab)
        {
            TextTab text = tab as TextTab;
            EventListTab list = tab as EventListTab;
            if (text != null)
                return text.Text;
            if (list != null)
                return string.Join("\n", list.Items.Select(i => string.Join("|", i.ImageIndex, i.TimeGenerated.ToString("o"), i.Source, i.Id, i.Message)));
            return string.Join("\n", Flatten(((ExportTab)tab).Items, ""));
        }

        private static IEnumerable<string> Flatten(IEnumerable<RegistryKeyItem> items, string indent)
        {
            return items.SelectMany(i => new[] { indent + i.Type + " " + i.Name }.Concat(Flatten(i.Items, indent + "  ")));
        }

        [Fact]
        public void OptionsSelectPackageProductAndOptionalTabs()
        {
            WorkspaceViewModel plain = new WorkspaceViewModel(new[] { "/automate", "/unknown=1" });
            Assert.Equal("C:\\SupportToolX9.zip", plain.GetPackagePath());
            Assert.Equal(new[] { typeof(SummaryTab), typeof(LogTab), typeof(ProcessesTab) }, plain.Tabs.Select(t => t.GetType()));

            WorkspaceViewModel all = new WorkspaceViewModel(new[] { "/AUTOMATE", "/file=" + Path.Combine(folder, "diag"), "/product=Acme Support",
                "/import=" + Path.Combine(folder, "setup.log"), @"/export=HKEY_CURRENT_USER\Software\Acme", "/report=Acme" });
            Assert.Equal(Path.Combine(folder, "diag.zip"), all.GetPackagePath());
            Assert.Equal("Acme Support", all.ProductName);
            Assert.Equal(new[] { typeof(SummaryTab), typeof(ImportTab), typeof(ExportTab), typeof(ReportTab), typeof(LogTab), typeof(ProcessesTab) },
                all.Tabs.Select(t => t.GetType()));
        }

        [Fact]
        public void EveryTabRefreshesSavesAndLoadsItsData()
        {
            string import = Path.Combine(folder, "setup.log");
            File.WriteAllText(import, "setup started\nsetup ended");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SupportToolTest\Network"))
            {
                key.SetValue("Port", 5900);
                key.SetValue("Host", "127.0.0.1");
            }
            if (!EventLog.SourceExists("SupportToolApp"))
                EventLog.CreateEventSource("SupportToolApp", "Application");
            if (!EventLog.SourceExists("SupportToolReport"))
                EventLog.CreateEventSource("SupportToolReport", "SupportToolReport");
            EventLog.WriteEntry("SupportToolApp", "agent stopped\nby the user", EventLogEntryType.Warning, 7);
            EventLog.WriteEntry("SupportToolReport", "verification failed", EventLogEntryType.Error, 9);
            string[] options = { "/import=" + import, @"/export=HKEY_CURRENT_USER\Software\SupportToolTest", "/report=SupportToolReport" };

            WorkspaceViewModel live = Workspace("package", options);
            foreach (WorkspaceTab tab in live.Tabs)
            {
                tab.Refresh();
                tab.Save();
            }
            string[] collected = live.Tabs.Select(Dump).ToArray();
            Assert.Contains(Environment.MachineName, collected[0]);
            Assert.Equal("setup started\nsetup ended", collected[1]);
            Assert.Contains("    Dword Port = 5900", collected[2]);
            Assert.Contains("|SupportToolReport|9|verification failed", collected[3]);
            Assert.StartsWith("2|", collected[3]);
            Assert.Matches(@"(^|\n)3\|[^|\n]*\|SupportToolApp\|7\|agent stopped\nby the user", collected[4]);
            Assert.Contains("|" + Process.GetCurrentProcess().Id + "|", collected[5]);

            WorkspaceViewModel loaded = Workspace("package", options);
            foreach (WorkspaceTab tab in loaded.Tabs)
                tab.Load();
            Assert.Equal(collected, loaded.Tabs.Select(Dump));
        }

        [Fact]
        public void MissingKeyShowsAnErrorAPackageWithoutThePartEmptiesTheTabAndAnUnwritablePackageFailsTheSave()
        {
            Workspace("package").Tabs[0].Save();
            Assert.Throws<DirectoryNotFoundException>(() => Workspace(Path.Combine("missing", "package")).Tabs[0].Save());

            WorkspaceViewModel workspace = Workspace("package", @"/export=HKEY_CURRENT_USER\Software\SupportToolMissing");
            WorkspaceTab tab = workspace.Tabs[1];
            tab.Refresh();
            Assert.Equal(@"Error HKEY_CURRENT_USER\Software\SupportToolMissing", Dump(tab));
            tab.Load();
            Assert.Equal("", Dump(tab));
        }
    }
}
