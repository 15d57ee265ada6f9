namespace DaldaLia.Extension
{
    /// <summary>
    /// The library's extension methods.
    /// </summary>
    internal static class Extensions
    {
    }
}
