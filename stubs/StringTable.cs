// Stand-in for the product's hidden-string decoder of the DaldaLia library. The real decoder is
// not part of this source; this one decodes nothing and returns the string's number as text.
using System.Globalization;

internal static class StringTable
{
    internal static string lm(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
