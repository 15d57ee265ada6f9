namespace WiSeVNC.Library.Helpers
{
    /// <summary>
    /// Names shared by the product's parts.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The key under HKEY_LOCAL_MACHINE where the service keeps its settings and the licence.
        /// </summary>
        public const string RegAppHome = @"SOFTWARE\WiSeVNC";
    }
}
