#region Using directives

using System;
using System.Security.Cryptography;
using System.Text;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;

#endregion

/// <summary>
/// Holds the service's settings in memory (one shared instance) and encodes the passwords they
/// store in the registry. Update* replaces a setting in memory only; Save writes all of them.
/// </summary>
internal sealed class PasswordCipher
{
    #region Members
    private static readonly PasswordCipher _passwordCipher = new PasswordCipher();
    #endregion

    #region Constructor
    private PasswordCipher()
    {
    }

    internal static PasswordCipher Instance
    {
        get { return _passwordCipher; }
    }

    internal static PasswordCipher GetInstance()
    {
        return _passwordCipher;
    }
    #endregion

    #region Properties
    internal ServerData ServerSettings { get; private set; }
    internal ClientData ClientSettings { get; private set; }
    internal SecurityData SecuritySettings { get; private set; }
    internal NotifyData NotifySettings { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// Starts from the defaults and reads what the registry holds over them.
    /// </summary>
    public void Initialize()
    {
        ServerSettings = new ServerData();
        ClientSettings = new ClientData();
        SecuritySettings = new SecurityData();
        NotifySettings = new NotifyData();
        MasterRead();
    }

    public void MasterRead()
    {
        ServerSettings.ReadRegistry();
        ClientSettings.ReadRegistry();
        SecuritySettings.ReadRegistry();
        NotifySettings.ReadRegistry();
    }

    public void Save()
    {
        ServerSettings.WriteRegistry();
        ClientSettings.WriteRegistry();
        SecuritySettings.WriteRegistry();
        NotifySettings.WriteRegistry();
    }

    public void UpdateServerSettings(ServerData value)
    {
        ServerSettings = value;
    }

    public void UpdateClientSettings(ClientData value)
    {
        ClientSettings = value;
    }

    public void UpdateSecuritySettings(SecurityData value)
    {
        SecuritySettings = value;
    }

    public void UpdateNotifySettings(NotifyData value)
    {
        NotifySettings = value;
    }

    /// <summary>
    /// The password protected for this machine (DPAPI), as Base64; an empty one stays empty.
    /// </summary>
    public static string Encode(string plain)
    {
        if (String.IsNullOrEmpty(plain))
            return String.Empty;
        return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(plain), null, DataProtectionScope.LocalMachine));
    }

    /// <summary>
    /// The inverse of Encode; null or empty gives an empty password.
    /// </summary>
    public static string Decode(string stored)
    {
        if (String.IsNullOrEmpty(stored))
            return String.Empty;
        return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.LocalMachine));
    }
    #endregion
}
