namespace WiSeVNC.Library.Registration
{
    /// <summary>
    /// Whether the product may no longer be used.
    /// </summary>
    public static class ExpiryChecker
    {
        /// <summary>
        /// True when no day is left: an ended trial or licence, and every failure code of
        /// RegManager.Days (all of them negative).
        /// </summary>
        public static bool IsExpired()
        {
            return RegManager.Instance.Days <= 0;
        }
    }
}
