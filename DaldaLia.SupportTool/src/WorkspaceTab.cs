using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;
using DaldaLia.SupportTool.Helpers;

/// <summary>
/// One tab of the workspace. Refresh collects its live data, Save writes it into the package as the
/// part PartName, Load reads it back. The workspace runs all three on a BackgroundWorker thread.
/// </summary>
abstract class WorkspaceTab : INotifyPropertyChanged
{
    private readonly WorkspaceViewModel owner;
    private readonly string header;
    private readonly string partName;

    protected WorkspaceTab(WorkspaceViewModel owner, string header, string partName)
    {
        this.owner = owner;
        this.header = header;
        this.partName = partName;
    }//end constructor

    public string Header
    {
        get { return header; }
    }//end property Header

    public string PartName
    {
        get { return partName; }
    }//end property PartName

    protected WorkspaceViewModel Owner
    {
        get { return owner; }
    }//end property Owner

    public abstract void Refresh();

    public abstract void Save();

    public abstract void Load();

    /// <summary>
    /// The tab's part, or null when the package holds none (it was saved without this tab).
    /// </summary>
    protected string ReadPart()
    {
        return Owner.PackageHasPart(PartName) ? Owner.ReadPart(PartName) : null;
    }//end ReadPart

    /// <summary>
    /// Replaces the items of a bound collection on the UI thread; directly when called there.
    /// </summary>
    protected void Show<T>(ObservableCollection<T> target, IEnumerable<T> items)
    {
        Action action = delegate
        {
            target.Clear();
            foreach (T item in items)
                target.Add(item);
        };
        Dispatcher dispatcher = Owner.GetDispatcher();
        if (dispatcher.CheckAccess())
            action();
        else
            dispatcher.Invoke(DispatcherPriority.Normal, action);
    }//end Show

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string info)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(info));
    }//end RaisePropertyChanged
}//end class WorkspaceTab

/// <summary>
/// A tab that shows text (TestCaseSelector's TextTemplate); the part holds the text as it is.
/// </summary>
abstract class TextTab : WorkspaceTab
{
    private string text = String.Empty;

    protected TextTab(WorkspaceViewModel owner, string header, string partName)
        : base(owner, header, partName)
    {
    }//end constructor

    public string Text
    {
        get { return text; }
        protected set
        {
            text = value;
            RaisePropertyChanged("Text");
        }
    }//end property Text

    public override void Save()
    {
        Owner.WritePart(PartName, Text);
    }//end Save

    public override void Load()
    {
        Text = ReadPart() ?? String.Empty;
    }//end Load
}//end class TextTab

/// <summary>
/// A tab that lists EventLogItem rows (TestCaseSelector's ListTemplate, the EventLogView columns);
/// the part holds them as XML, one Event element per row.
/// </summary>
abstract class EventListTab : WorkspaceTab
{
    private readonly ObservableCollection<EventLogItem> items = new ObservableCollection<EventLogItem>();

    protected EventListTab(WorkspaceViewModel owner, string header, string partName)
        : base(owner, header, partName)
    {
    }//end constructor

    public ObservableCollection<EventLogItem> Items
    {
        get { return items; }
    }//end property Items

    protected abstract IEnumerable<EventLogItem> Collect();

    /// <summary>
    /// The entries of a classic event log, newest first.
    /// </summary>
    protected IEnumerable<EventLogItem> ReadLog(string logName)
    {
        using (EventLog log = new EventLog(logName))
            return log.Entries.Cast<EventLogEntry>().Select(entry => new EventLogItem(Owner, entry)).Reverse().ToList();
    }//end ReadLog

    public override void Refresh()
    {
        Show(items, Collect().ToList());
    }//end Refresh

    public override void Save()
    {
        XElement events = new XElement("Events", items.Select(item => new XElement("Event",
            new XAttribute("ImageIndex", item.ImageIndex),
            new XAttribute("TimeGenerated", item.TimeGenerated),
            new XAttribute("Source", item.Source ?? String.Empty),
            new XAttribute("Id", item.Id),
            new XAttribute("Message", item.Message ?? String.Empty))));
        Owner.WritePart(PartName, events.ToString());
    }//end Save

    public override void Load()
    {
        string data = ReadPart();
        IEnumerable<XElement> events = data == null ? Enumerable.Empty<XElement>() : XElement.Parse(data).Elements();
        Show(items, events.Select(e => new EventLogItem(Owner)
        {
            ImageIndex = (int)e.Attribute("ImageIndex"),
            TimeGenerated = (DateTime)e.Attribute("TimeGenerated"),
            Source = (string)e.Attribute("Source"),
            Id = (int)e.Attribute("Id"),
            Message = (string)e.Attribute("Message")
        }).ToList());
    }//end Load
}//end class EventListTab
