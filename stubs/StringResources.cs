// Stand-in for the agent's hidden-string decoder. The real decoder is not part of this source;
// this one decodes nothing and returns the string's number as text.
using System.Globalization;

internal static class StringResources
{
    internal static string LookupString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
