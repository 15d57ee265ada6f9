// Stand-in for the product's hidden-string decoder of the WiSeVNC service. The real decoder is
// not part of this source; this one decodes nothing and returns the string's number as text.
using System.Globalization;

internal static class StringDecoder
{
    internal static string Decode(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string hv(int id)
    {
        return Decode(id);
    }
}
