using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

/// <summary>
/// Strongly typed access to the localized strings
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
public sealed class Strings
{
    #region Variables

    /// <summary>
    /// Handle the cached resource manager
    /// </summary>
    private static ResourceManager mResourceManager;

    /// <summary>
    /// Handle the culture used for the lookups
    /// </summary>
    private static CultureInfo mCulture;

    #endregion //Variables

    #region Properties

    /// <summary>
    /// Get the cached resource manager
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(mResourceManager, null))
            {
                ResourceManager rmManager = new ResourceManager(StringResources.LookupString(1835758814), typeof(Strings).Assembly);
                mResourceManager = rmManager;
            }

            return mResourceManager;
        }
    }

    /// <summary>
    /// Get/Set the culture used for the lookups
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
        get
        {
            return mCulture;
        }

        set
        {
            mCulture = value;
        }
    }

    public static string Accept
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835758725), mCulture); }
    }

    public static string AgentName
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835758730), mCulture); }
    }

    public static string AuthentificationFailed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835758746), mCulture); }
    }

    public static string BlogLink
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759487), mCulture); }
    }

    public static string Build
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759438), mCulture); }
    }

    public static string ClientConnectError
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759442), mCulture); }
    }

    public static string ClipboardUpdatedFail
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759403), mCulture); }
    }

    public static string ClipboardUpdatedPass
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759374), mCulture); }
    }

    public static string Close
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759585), mCulture); }
    }

    public static string ConnectionLost
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759605), mCulture); }
    }

    public static string CredentialEmpty
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759554), mCulture); }
    }

    public static string DebugVersionExpired
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759576), mCulture); }
    }

    public static string Decline
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759538), mCulture); }
    }

    public static string ErrorOccured
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759488), mCulture); }
    }

    public static string EventLogFailed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759507), mCulture); }
    }

    public static string FirewallClosed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759208), mCulture); }
    }

    public static string FirewallIgnored
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759173), mCulture); }
    }

    public static string FirewallOpened
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759187), mCulture); }
    }

    public static string InputRuleUpdatedFail
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759144), mCulture); }
    }

    public static string InputRuleUpdatedPass
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759107), mCulture); }
    }

    public static string PixelFormatErrorBlueMax
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759334), mCulture); }
    }

    public static string PixelFormatErrorBlueShift
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759300), mCulture); }
    }

    public static string PixelFormatErrorBPP
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759268), mCulture); }
    }

    public static string PixelFormatErrorDepth
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759294), mCulture); }
    }

    public static string PixelFormatErrorGreenMax
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759250), mCulture); }
    }

    public static string PixelFormatErrorGreenShift
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759985), mCulture); }
    }

    public static string PixelFormatErrorRedMax
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759954), mCulture); }
    }

    public static string PixelFormatErrorRedShift
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759927), mCulture); }
    }

    public static string PixelFormatErrorTrueColor
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759894), mCulture); }
    }

    public static string PixelFormatWarnBigEndian
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760118), mCulture); }
    }

    public static string ProductName
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760085), mCulture); }
    }

    public static string RfbVersionAuthNotSupported
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760039), mCulture); }
    }

    public static string ScreenRuleUpdatedFail
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760000), mCulture); }
    }

    public static string ScreenRuleUpdatedPass
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759716), mCulture); }
    }

    public static string ServiceInUse
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759736), mCulture); }
    }

    public static string ServiceIsDisabled
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759691), mCulture); }
    }

    public static string ServiceName
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759651), mCulture); }
    }

    public static string SessionAcceptFailed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759677), mCulture); }
    }

    public static string SessionAcceptInfo
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759639), mCulture); }
    }

    public static string SessionAcceptQuestion
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759855), mCulture); }
    }

    public static string SessionAcceptTimeout
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759811), mCulture); }
    }

    public static string SessionAcceptTimer
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759782), mCulture); }
    }

    public static string SessionCounter
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759807), mCulture); }
    }

    public static string SessionLogin
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835759764), mCulture); }
    }

    public static string SessionSignedOut
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760487), mCulture); }
    }

    public static string SessionStarted
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760510), mCulture); }
    }

    public static string SessionStopped
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760459), mCulture); }
    }

    public static string ShortProductName
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760416), mCulture); }
    }

    public static string SocketAlreadyUsed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760447), mCulture); }
    }

    public static string SocketIsListening
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760407), mCulture); }
    }

    public static string SocketNotAvailable
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760623), mCulture); }
    }

    public static string SocketPermissionDenied
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760576), mCulture); }
    }

    public static string SocketReseted
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760549), mCulture); }
    }

    public static string SplashCopyrightText
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760561), mCulture); }
    }

    public static string SplashLicenseText
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760523), mCulture); }
    }

    public static string TrayItemAbout
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760227), mCulture); }
    }

    public static string TrayItemConfiguration
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760255), mCulture); }
    }

    public static string TrayItemConnect
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760211), mCulture); }
    }

    public static string TrayItemDisconnect
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760169), mCulture); }
    }

    public static string TrayItemExit
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760130), mCulture); }
    }

    public static string TrayItemSettings
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760157), mCulture); }
    }

    public static string TrialHasExpired
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760372), mCulture); }
    }

    public static string UserLogonFailed
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760322), mCulture); }
    }

    public static string UserNotAuthorized
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760344), mCulture); }
    }

    public static string UserNotFound
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760304), mCulture); }
    }

    public static string Version
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760259), mCulture); }
    }

    public static string WcfConnected
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760273), mCulture); }
    }

    public static string WcfConnecting
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835761004), mCulture); }
    }

    public static string WcfDisconnected
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835761016), mCulture); }
    }

    public static string WcfDisconnecting
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760982), mCulture); }
    }

    public static string WrongBasicPassword
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760941), mCulture); }
    }

    public static string WrongRfbVersion
    {
        get { return ResourceManager.GetString(StringResources.LookupString(1835760902), mCulture); }
    }

    #endregion //Properties
}

/// <summary>
/// Strongly typed access to the pictures and icons
/// </summary>
[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
public sealed class Images
{
    #region Variables

    /// <summary>
    /// Handle the cached resource manager
    /// </summary>
    private static ResourceManager mResourceManager;

    /// <summary>
    /// Handle the culture used for the lookups
    /// </summary>
    private static CultureInfo mCulture;

    #endregion //Variables

    #region Methods

    /// <summary>
    /// Get the cached resource manager
    /// </summary>
    /// <returns>the resource manager</returns>
    public static ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(mResourceManager, null))
        {
            ResourceManager rmManager = new ResourceManager(StringResources.LookupString(1835758318), typeof(Images).Assembly);
            mResourceManager = rmManager;
        }

        return mResourceManager;
    }

    /// <summary>
    /// Get the culture used for the lookups
    /// </summary>
    /// <returns>the culture</returns>
    public static CultureInfo GetCulture()
    {
        return mCulture;
    }

    /// <summary>
    /// Set the culture used for the lookups
    /// </summary>
    /// <param name="ciCulture">represent the new culture</param>
    public static void SetCulture(CultureInfo ciCulture)
    {
        mCulture = ciCulture;
    }

    public static System.Drawing.Bitmap GetBitmap1()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758292), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap2()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758247), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap3()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758270), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap4()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758229), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap5()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758233), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap6()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758958), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap7()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758963), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap8()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758912), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap9()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758943), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Icon GetIcon1()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758880), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Bitmap GetBitmap10()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758903), mCulture);
        return (System.Drawing.Bitmap)objResource;
    }

    public static System.Drawing.Icon GetIcon2()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758848), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon3()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758866), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon4()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835759084), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon5()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835759102), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon6()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835759048), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon7()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835759066), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon8()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835759028), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon9()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758982), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon10()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758992), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon11()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758690), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon12()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758716), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon13()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758670), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon14()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758680), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon15()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758634), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon16()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758596), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon17()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758614), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon18()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758816), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon19()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758834), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    public static System.Drawing.Icon GetIcon20()
    {
        object objResource = GetResourceManager().GetObject(StringResources.LookupString(1835758796), mCulture);
        return (System.Drawing.Icon)objResource;
    }

    #endregion //Methods
}
