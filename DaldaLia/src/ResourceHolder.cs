using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
internal sealed class ResourceHolder
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal ResourceHolder()
    {
    }

    /// <summary>
    /// Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    internal static ResourceManager ResourceManager()
    {
        if (object.ReferenceEquals(resourceMan, null))
        {
            ResourceManager manager = new ResourceManager(StringTable.lm(281812062), typeof(ResourceHolder).Assembly);
            resourceMan = manager;
        }
        return resourceMan;
    }

    internal static CultureInfo Culture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo value)
    {
        resourceCulture = value;
    }
}
