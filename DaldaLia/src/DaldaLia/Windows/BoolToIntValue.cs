namespace DaldaLia.Windows
{
    /// <summary>
    /// A flag in the form the registry stores it: true is 1, false is 0.
    /// </summary>
    public struct BoolToIntValue
    {
        private readonly bool value;

        public BoolToIntValue(bool value)
        {
            this.value = value;
        }

        public static explicit operator int(BoolToIntValue flag)
        {
            return flag.value ? 1 : 0;
        }
    }
}
