// Stand-in for the setup's hidden-string decoder. The real decoder is not part of this source;
// this one decodes nothing and returns the string's number as text. es and Get are the same
// decoder under the two names its callers use.
using System.Globalization;

internal static class StringResolver
{
    internal static string es(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string Get(int id)
    {
        return es(id);
    }
}
