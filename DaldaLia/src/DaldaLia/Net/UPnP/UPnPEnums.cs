namespace DaldaLia.Net.UPnP
{
    /// <summary>
    /// The NTS of a NOTIFY message.
    /// </summary>
    public enum NotifySubtype
    {
        None,
        Alive,
        ByeBye
    }

    /// <summary>
    /// The state an event message reports.
    /// </summary>
    public enum EventState
    {
        None,
        Active,
        Inactive,
        PropertyChange
    }

    /// <summary>
    /// What a search target or notification type names.
    /// </summary>
    public enum SearchKind
    {
        None,
        All,
        RootDevice,
        DeviceType,
        ServiceType,
        Event
    }

    /// <summary>
    /// Whether a message is a discovery request.
    /// </summary>
    public enum ManState
    {
        None,
        Discover
    }

    /// <summary>
    /// Receives an event a subscribed service sends: the device's name and the event body.
    /// </summary>
    public delegate void UPnPEventHandler(string deviceName, System.Xml.XmlDocument body);
}
