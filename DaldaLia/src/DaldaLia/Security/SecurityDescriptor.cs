namespace DaldaLia.Security
{
    /// <summary>
    /// A security descriptor in its self-relative binary form, as a registry key's security is
    /// read and written.
    /// </summary>
    public sealed class SecurityDescriptor
    {
        private readonly byte[] binaryForm;

        internal SecurityDescriptor(byte[] binaryForm)
        {
            this.binaryForm = binaryForm;
        }

        internal byte[] GetBinaryForm()
        {
            return binaryForm;
        }
    }
}
