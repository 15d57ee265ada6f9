using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
public sealed class ServiceResources
{
	public static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(ServiceResources.resourceMan, null))
		{
			ServiceResources.resourceMan = new ResourceManager(StringDecoder.hv(2117033064), typeof(ServiceResources).Assembly);
		}
		return ServiceResources.resourceMan;
	}

	public static CultureInfo GetCulture()
	{
		return ServiceResources.resourceCulture;
	}
	public static void SetCulture(CultureInfo value)
	{
		ServiceResources.resourceCulture = value;
	}
	public static string Text01()
	{
		return ServiceResources.GetResourceManager().GetString(StringDecoder.hv(2117033009), ServiceResources.resourceCulture);
	}
	public static string Text02()
	{
		return ServiceResources.GetResourceManager().GetString(StringDecoder.hv(2117032996), ServiceResources.resourceCulture);
	}
	public static string Text03()
	{
		return ServiceResources.GetResourceManager().GetString(StringDecoder.hv(2117033434), ServiceResources.resourceCulture);
	}
	public static string Text04()
	{
		return ServiceResources.GetResourceManager().GetString(StringDecoder.hv(2117033418), ServiceResources.resourceCulture);
	}
	internal ServiceResources()
	{
	}

	static ResourceManager resourceMan;
	static CultureInfo resourceCulture;
}
