using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

/// <summary>
/// Stellt eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw. bereit.
/// </summary>
// Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
// -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
// Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
// mit der Option /str erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
internal sealed class StringResources
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal StringResources()
    {
    }

    /// <summary>
    /// Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    internal static ResourceManager ResourceManager()
    {
        if (object.ReferenceEquals(resourceMan, null))
        {
            ResourceManager manager = new ResourceManager(StringTable.lm(281812094), typeof(StringResources).Assembly);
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

    internal static string LocalizedText01()
    {
        return ResourceManager().GetString(StringTable.lm(281812001), resourceCulture);
    }

    internal static string LocalizedText02()
    {
        return ResourceManager().GetString(StringTable.lm(281812023), resourceCulture);
    }

    internal static string LocalizedText03()
    {
        return ResourceManager().GetString(StringTable.lm(281812428), resourceCulture);
    }

    internal static string LocalizedText04()
    {
        return ResourceManager().GetString(StringTable.lm(281812462), resourceCulture);
    }

    internal static string LocalizedText05()
    {
        return ResourceManager().GetString(StringTable.lm(281812366), resourceCulture);
    }

    internal static string LocalizedText06()
    {
        return ResourceManager().GetString(StringTable.lm(281812401), resourceCulture);
    }

    internal static string LocalizedText07()
    {
        return ResourceManager().GetString(StringTable.lm(281812304), resourceCulture);
    }

    internal static string LocalizedText08()
    {
        return ResourceManager().GetString(StringTable.lm(281812346), resourceCulture);
    }

    internal static string LocalizedText09()
    {
        return ResourceManager().GetString(StringTable.lm(281812255), resourceCulture);
    }

    internal static string LocalizedText10()
    {
        return ResourceManager().GetString(StringTable.lm(281812673), resourceCulture);
    }

    internal static string LocalizedText11()
    {
        return ResourceManager().GetString(StringTable.lm(281812702), resourceCulture);
    }

    internal static string LocalizedText12()
    {
        return ResourceManager().GetString(StringTable.lm(281812615), resourceCulture);
    }

    internal static string LocalizedText13()
    {
        return ResourceManager().GetString(StringTable.lm(281812646), resourceCulture);
    }

    internal static string LocalizedText14()
    {
        return ResourceManager().GetString(StringTable.lm(281812553), resourceCulture);
    }

    internal static string LocalizedText15()
    {
        return ResourceManager().GetString(StringTable.lm(281812584), resourceCulture);
    }

    internal static string LocalizedText16()
    {
        return ResourceManager().GetString(StringTable.lm(281812491), resourceCulture);
    }

    internal static string LocalizedText17()
    {
        return ResourceManager().GetString(StringTable.lm(281812524), resourceCulture);
    }

    internal static string LocalizedText18()
    {
        return ResourceManager().GetString(StringTable.lm(281812941), resourceCulture);
    }

    internal static string LocalizedText19()
    {
        return ResourceManager().GetString(StringTable.lm(281812972), resourceCulture);
    }

    internal static string LocalizedText20()
    {
        return ResourceManager().GetString(StringTable.lm(281812877), resourceCulture);
    }

    internal static string LocalizedText21()
    {
        return ResourceManager().GetString(StringTable.lm(281812906), resourceCulture);
    }

    internal static string LocalizedText22()
    {
        return ResourceManager().GetString(StringTable.lm(281812810), resourceCulture);
    }

    internal static string LocalizedText23()
    {
        return ResourceManager().GetString(StringTable.lm(281812852), resourceCulture);
    }

    internal static string LocalizedText24()
    {
        return ResourceManager().GetString(StringTable.lm(281812752), resourceCulture);
    }

    internal static string LocalizedText25()
    {
        return ResourceManager().GetString(StringTable.lm(281812786), resourceCulture);
    }

    internal static string LocalizedText26()
    {
        return ResourceManager().GetString(StringTable.lm(281809105), resourceCulture);
    }

    internal static string LocalizedText27()
    {
        return ResourceManager().GetString(StringTable.lm(281809141), resourceCulture);
    }

    internal static string LocalizedText28()
    {
        return ResourceManager().GetString(StringTable.lm(281809042), resourceCulture);
    }

    internal static string LocalizedText29()
    {
        return ResourceManager().GetString(StringTable.lm(281809074), resourceCulture);
    }

    internal static string LocalizedText30()
    {
        return ResourceManager().GetString(StringTable.lm(281808978), resourceCulture);
    }

    internal static string LocalizedText31()
    {
        return ResourceManager().GetString(StringTable.lm(281809010), resourceCulture);
    }

    internal static string LocalizedText32()
    {
        return ResourceManager().GetString(StringTable.lm(281808914), resourceCulture);
    }

    internal static string LocalizedText33()
    {
        return ResourceManager().GetString(StringTable.lm(281808946), resourceCulture);
    }

    internal static string LocalizedText34()
    {
        return ResourceManager().GetString(StringTable.lm(281809362), resourceCulture);
    }

    internal static string LocalizedText35()
    {
        return ResourceManager().GetString(StringTable.lm(281809394), resourceCulture);
    }

    internal static string LocalizedText36()
    {
        return ResourceManager().GetString(StringTable.lm(281809298), resourceCulture);
    }

    internal static string LocalizedText37()
    {
        return ResourceManager().GetString(StringTable.lm(281809330), resourceCulture);
    }

    internal static string LocalizedText38()
    {
        return ResourceManager().GetString(StringTable.lm(281809241), resourceCulture);
    }

    internal static string LocalizedText39()
    {
        return ResourceManager().GetString(StringTable.lm(281809262), resourceCulture);
    }

    internal static string LocalizedText40()
    {
        return ResourceManager().GetString(StringTable.lm(281809160), resourceCulture);
    }
}
