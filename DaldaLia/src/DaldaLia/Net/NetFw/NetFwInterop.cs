using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    // The Windows Firewall API's COM interfaces (FirewallAPI.dll), under the names the wrappers use.
    // Every call goes through IDispatch, so they need their interface ids only: a cast to one of
    // them asks the COM object for that interface.

    [ComImport, Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IOpenPort
    {
    }

    [ComImport, Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IFirewallOpenPorts
    {
    }

    [ComImport, Guid("79FD57C8-908E-4A36-9888-D5B3F0A444CF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IFirewallService
    {
    }

    [ComImport, Guid("79649BB4-903E-421B-94C9-79848E79F6EE"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IFirewallServices
    {
    }

    [ComImport, Guid("D4BECDDF-6F73-4A83-B832-9C66874CD20E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IRemoteAdminSettings
    {
    }

    [ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IFirewallRule
    {
    }

    [ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IFirewallRules
    {
    }

    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IPolicy2
    {
    }

    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IProfile
    {
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IAuthorizedApplications
    {
    }

    [ComImport, Guid("A6207B2E-7CDD-426A-951E-5E1CBC5AFEAD"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IIcmpSettings
    {
    }
}
