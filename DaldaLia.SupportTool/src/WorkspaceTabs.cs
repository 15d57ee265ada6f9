using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Microsoft.Win32;
using DaldaLia.SupportTool.Helpers;

/// <summary>
/// The computer the tool runs on: product, date, computer, user, operating system and runtime.
/// </summary>
sealed class SummaryTab : TextTab
{
    public SummaryTab(WorkspaceViewModel owner)
        : base(owner, AppResources.SummaryHeader, "Summary.txt")
    {
    }//end constructor

    public override void Refresh()
    {
        Text = String.Format(CultureInfo.CurrentCulture, AppResources.SummaryText, Owner.ProductName, DateTime.Now,
            Environment.MachineName, Environment.UserDomainName, Environment.UserName, Environment.OSVersion,
            Environment.Is64BitOperatingSystem, Environment.Version, CultureInfo.CurrentCulture.Name);
    }//end Refresh
}//end class SummaryTab

/// <summary>
/// The text of the file named by the import option; the part takes that file's name.
/// </summary>
sealed class ImportTab : TextTab
{
    public ImportTab(WorkspaceViewModel owner)
        : base(owner, AppResources.ImportHeader, owner.GetImportPath())
    {
    }//end constructor

    public override void Refresh()
    {
        Text = File.ReadAllText(Owner.GetImportPath());
    }//end Refresh
}//end class ImportTab

/// <summary>
/// The registry key named by the export option (e.g. HKEY_LOCAL_MACHINE\SOFTWARE\WiSeVNC) as a
/// tree: the key, its subkeys and their values. The part holds the tree as nested Key elements.
/// </summary>
sealed class ExportTab : WorkspaceTab
{
    private static readonly RegistryKey[] BaseKeys = { Registry.ClassesRoot, Registry.CurrentUser, Registry.LocalMachine, Registry.Users, Registry.CurrentConfig };
    private readonly ObservableCollection<RegistryKeyItem> items = new ObservableCollection<RegistryKeyItem>();

    public ExportTab(WorkspaceViewModel owner)
        : base(owner, AppResources.ExportHeader, "Registry.xml")
    {
    }//end constructor

    public ObservableCollection<RegistryKeyItem> Items
    {
        get { return items; }
    }//end property Items

    /// <summary>
    /// A key that is missing or may not be read shows as an Error node.
    /// </summary>
    public override void Refresh()
    {
        string path = Owner.GetExportPath();
        RegistryKeyItem root = new RegistryKeyItem(Owner) { Type = RegistryKeyType.Root, Name = path };
        int separator = path.IndexOf('\\');
        RegistryKey baseKey = BaseKeys.FirstOrDefault(k => k.Name.Equals(separator < 0 ? path : path.Substring(0, separator), StringComparison.OrdinalIgnoreCase));
        using (RegistryKey key = baseKey == null ? null : baseKey.OpenSubKey(separator < 0 ? String.Empty : path.Substring(separator + 1)))
        {
            if (key == null)
                root.Type = RegistryKeyType.Error;
            else
                AddChildren(root, key);
        }
        Show(items, new[] { root });
    }//end Refresh

    private void AddChildren(RegistryKeyItem parent, RegistryKey key)
    {
        foreach (string name in key.GetSubKeyNames())
        {
            RegistryKeyItem item = new RegistryKeyItem(Owner) { Type = RegistryKeyType.Folder, Name = name };
            try
            {
                using (RegistryKey subKey = key.OpenSubKey(name))
                {
                    if (subKey != null)
                        AddChildren(item, subKey);
                }
            }
            catch (SecurityException e)
            {
                item.Type = RegistryKeyType.Error;
                item.Name = name + ": " + e.Message;
            }
            parent.Items.Add(item);
        }
        foreach (string name in key.GetValueNames())
        {
            object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            string text = value is byte[] ? BitConverter.ToString((byte[])value)
                : value is string[] ? String.Join(", ", (string[])value)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            parent.Items.Add(new RegistryKeyItem(Owner) { Type = TypeOf(key.GetValueKind(name)), Name = name + " = " + text });
        }
    }//end AddChildren

    private static RegistryKeyType TypeOf(RegistryValueKind kind)
    {
        switch (kind)
        {
            case RegistryValueKind.String:
            case RegistryValueKind.ExpandString:
            case RegistryValueKind.MultiString:
                return RegistryKeyType.String;
            case RegistryValueKind.DWord:
            case RegistryValueKind.QWord:
                return RegistryKeyType.Dword;
            default:
                return RegistryKeyType.Binary;
        }
    }//end TypeOf

    public override void Save()
    {
        Owner.WritePart(PartName, new XElement("Registry", items.Select(ToXml)).ToString());
    }//end Save

    private static XElement ToXml(RegistryKeyItem item)
    {
        return new XElement("Key", new XAttribute("Type", item.Type), new XAttribute("Name", item.Name), item.Items.Select(ToXml));
    }//end ToXml

    public override void Load()
    {
        string data = ReadPart();
        Show(items, data == null ? new List<RegistryKeyItem>() : XElement.Parse(data).Elements().Select(FromXml).ToList());
    }//end Load

    private RegistryKeyItem FromXml(XElement element)
    {
        RegistryKeyItem item = new RegistryKeyItem(Owner);
        item.Type = (RegistryKeyType)Enum.Parse(typeof(RegistryKeyType), (string)element.Attribute("Type"));
        item.Name = (string)element.Attribute("Name");
        foreach (XElement child in element.Elements())
            item.Items.Add(FromXml(child));
        return item;
    }//end FromXml
}//end class ExportTab

/// <summary>
/// The entries of the event log named by the report option, newest first.
/// </summary>
sealed class ReportTab : EventListTab
{
    public ReportTab(WorkspaceViewModel owner)
        : base(owner, AppResources.ReportHeader, "Report.xml")
    {
    }//end constructor

    protected override IEnumerable<EventLogItem> Collect()
    {
        return ReadLog(Owner.GetReportPath());
    }//end Collect
}//end class ReportTab

/// <summary>
/// The entries of the Application event log, where the product's programs write, newest first.
/// </summary>
sealed class LogTab : EventListTab
{
    public LogTab(WorkspaceViewModel owner)
        : base(owner, AppResources.LogHeader, "EventLog.xml")
    {
    }//end constructor

    protected override IEnumerable<EventLogItem> Collect()
    {
        return ReadLog("Application");
    }//end Collect
}//end class LogTab

/// <summary>
/// The running processes, one row each: start time, name, process id and program file.
/// </summary>
sealed class ProcessesTab : EventListTab
{
    public ProcessesTab(WorkspaceViewModel owner)
        : base(owner, AppResources.ProcessesHeader, "Processes.xml")
    {
    }//end constructor

    protected override IEnumerable<EventLogItem> Collect()
    {
        List<EventLogItem> result = new List<EventLogItem>();
        foreach (Process process in Process.GetProcesses())
        {
            using (process)
            {
                EventLogItem item = new EventLogItem(Owner) { ImageIndex = 4, Id = process.Id };
                // A process that has ended, or belongs to another user, denies the rest; its row
                // keeps what was filled.
                try
                {
                    item.Source = process.ProcessName;
                    item.TimeGenerated = process.StartTime;
                    item.Message = process.MainModule.FileName;
                }
                catch { }
                result.Add(item);
            }
        }
        return result;
    }//end Collect
}//end class ProcessesTab
