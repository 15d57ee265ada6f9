namespace DaldaLia.Data
{
    /// <summary>
    /// How the local user answered a request to share the screen.
    /// </summary>
    public enum AcceptanceResult
    {
        None,
        Accepted,
        Rejected,
        TimedOut
    }
}
