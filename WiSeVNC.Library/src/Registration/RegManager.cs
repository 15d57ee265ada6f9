/*
 * Manages a machine-wide product license through one process-wide instance created by a static
 * field initializer. The instance constructor builds a SecureHelper, limits the BinaryFormatter to
 * a whitelist binder, and starts a background STA thread that runs TrustedCall.Check.
 * SaveSingleKey wraps an encrypted product key in a License, serializes and encrypts it, and
 * writes it under the application's LocalMachine registry key. Days and Username read the record
 * back, decrypt the key, and split it into a 12-character expiry stamp followed by the user name
 * text. Without a stored license, Days counts down from the install date plus TrialDays, and
 * failures surface as negative codes or numbered RegExceptions.
 */
using System;
using System.IO;
using System.Text;
using System.Net.NetworkInformation;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DaldaLia;
using DaldaLia.Security;
using DaldaLia.Windows;
using WiSeVNC.Library.Helpers;
using WiSeVNC.Library.Properties;

namespace WiSeVNC.Library.Registration
{
    /// <summary>
    /// Encapsulates high-security Registry key management, including
    /// intuitive way of reading and writing encrypted Product Key and
    /// related conditions/restrictions to Registry for prevention of
    /// deliberate tampering.
    /// Intended for use as a process-wide(GLOBAL) instance only.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    [SuppressMessage("Microsoft.Performance", "CA1821:RemoveEmptyFinalizers")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public sealed partial class RegManager : IDisposable
    {
        #region Variables

        /// <summary>
        /// Static initializers run in textual order before the static constructor body. This
        /// instance is therefore constructed before supplierKey and supplierIV are assigned and
        /// before SetKey runs.
        /// </summary>
        private static RegManager instance = new RegManager();
        [NonSerialized]
        private BinaryFormatter   formatter = new BinaryFormatter();
        /// <summary>
        /// Does the encryption and decryption of keys and of the serialized registry blob; only
        /// Dispose(true) releases it.
        /// </summary>
        private SecureHelper secureHelper;
        /// <summary>
        /// Makes Dispose idempotent: calls after the first do nothing.
        /// </summary>
        private bool disposed;
        [NonSerialized]
        private byte[] getKeyCover = {0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};

        [NonSerialized]
        private static byte[] supplierKey = {0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
        [NonSerialized]
        private static byte[] supplierIV = {0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static RegManager()
        {
            // Runs once, after every static field initializer including the one that creates the
            // instance.
            SecureString.SetKey(supplierKey, supplierIV);
        }

        #endregion // Variables


        #region Constructors

        /// <summary>
        /// Auto-initialize the singleton instance.
        /// </summary>
        private RegManager()
        {
            // Any exception during setup is swallowed. secureHelper can then stay null, and later
            // calls end up in their own catch blocks, returning error codes or throwing
            // RegException 1040.
            try
            {
                secureHelper = new SecureHelper(getKeyCover);
                // Configure formatter to allow only our objects be Serialized/Deserialized.
                formatter.Binder = new TypedDeserializationBinder();
                // TrustedCall.Check runs on its own thread, so creating the singleton does not
                // wait for it. Nothing joins this thread, so IsTrusted may be queried before the
                // check finishes.
                ThreadStart threadStart = new ThreadStart(CheckTrustedCall);
                Thread thread = new Thread(threadStart);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true; // don't let troublesome threads block process exit
                thread.Start();
            }
            catch
            {
                // N/A to release version.
            }
        }

        /// <summary>
        /// Backup destructor.
        /// </summary>
        ~RegManager()
        {
            // code review [v1.2.1]: use Dispose(false) instead of Dispose,
            // such that other potentially user-referenced objects are not
            // finalized, which will cause NullReferenceException should
            // user hold reference to RegManager.Instance before the GC
            // had run.
            Dispose(false);
        }

        /// <summary>
        /// Release resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Whether or not to release unmanaged resources.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only the explicit Dispose path releases secureHelper; the finalizer path just
                // marks the object disposed.
                if (disposing && secureHelper != null)
                {
                    secureHelper.Dispose();
                }

                disposed = true;
            }
        }

        #endregion // Constructors


        #region SaveSingleKey

        /// <summary>
        /// Save the product key, unsecured.
        /// This method checks only if key is in correct prefix (product code and
        /// in correct decryption key-set), and doesn't check whether is really
        /// our system key.
        /// </summary>
        public void SaveSingleKey(SecureString encryptedKey)
        {
            try
            {
                encryptedKey = secureHelper.SetEnc(encryptedKey);
                // The value returned by SetDec is not used here. An exception from SetEnc or
                // SetDec leads to RegException 1040 through the general catch.
                secureHelper.SetDec(encryptedKey);
                // Checked before anything is written, so an untrusted process gets RegException
                // 1030 and the registry is left untouched.
                if (!TrustedCall.IsTrusted())
                {
                    throw new RegException(1030);
                }

                // The License constructor reads the current adapter address, which binds the saved
                // record to this machine.
                License license = new License(encryptedKey);
                SavePersistentLicense(license);
            }
            catch (RegException)
            {
                // Rethrown as is, so 1030 keeps its code instead of being turned into 1040.
                throw;
            }
            catch (Exception ex)
            {
                // Logging is best-effort: a failing logger must not replace the RegException
                // thrown next.
                try
                {
                    Log.AuditError(ex);
                }
                catch
                {
                    // N/A to release version.
                }
                throw new RegException(1040);
            }
        }

        #endregion // SaveSingleKey


        #region Reading methods [NOT DLL-InterOp]

        /// <summary>
        /// Day left in trial mode, or is licensed.
        /// </summary>
        public int Days
        {
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            get
            {
                // Results are day counts, or one of these codes: -1020 untrusted at entry, -1040
                // key decrypts to empty, -1060 more than 9999 days, -1070 trust failed after the
                // computation, -1050 any exception.
                int result = -1010;
                SecureString decKey = SecureString.Empty;
                DateTime expiryDate = new DateTime();

                try
                {
                    if (!TrustedCall.IsTrusted())
                    {
                        return -1020;
                    }

                    // The trial expiry is computed first, and a stored license replaces it. If
                    // InstallDate found no usable date, its result is far in the past and the
                    // count comes out strongly negative.
                    expiryDate = InstallDate.AddDays(TrialDays);
                    License license = RetrievePersistentLicense();
                    if (license != null)
                    {
                        decKey = secureHelper.SetDec(license.Key);
                        if (String.IsNullOrEmpty((string)decKey))
                        {
                            return -1040;
                        }

                        // The first 12 characters of the decrypted key are the expiry as
                        // four-digit year, month, day, hour and minute, in local time. The same
                        // ":" is prefixed to both the text and the format. A key shorter than 12
                        // characters throws in Substring and ends as -1050.
                        expiryDate = DateTime.ParseExact(":" + decKey.String.Substring(0, 12), @":yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);
                    }

                    TimeSpan XX = new TimeSpan();
                    // Only calendar dates are compared, so the hour and minute of the stamp are
                    // ignored. An expiry tomorrow gives 1, today gives 0, and yesterday gives -1.
                    XX = expiryDate.Date - DateTime.Now.Date;
                    result = (int) Math.Round(XX.TotalDays);

                    if (result > 9999)
                    {
                        result = -1060;
                    }
                    // Trust is checked a second time, and a failure here overrides any computed
                    // count with -1070.
                    if (!TrustedCall.IsTrusted())
                    {
                        result = -1070;
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Log.AuditError(ex);
                    }
                    catch
                    {
                        // N/A to release version.
                    }
                    result = -1050;
                }

                return result;
            }
        }

        /// <summary>
        /// Username that bought the license Key, decrypted by DLL.
        /// </summary>
        public String Username
        {
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            get
            {
                SecureString decKey = SecureString.Empty;
                // This resource text is returned when the caller is untrusted, when no license is
                // stored, when the key is too short, or after any error.
                String result = Strings.Unlicensed;
                try
                {
                    if (!TrustedCall.IsTrusted())
                    {
                        return result;
                    }

                    License license = RetrievePersistentLicense();
                    if (license != null)
                    {
                        decKey = secureHelper.SetDec(license.Key);
                        // The first 12 characters are the expiry stamp that Days reads, and only
                        // the text after them is the user name. A decrypted key of 12 characters
                        // or fewer therefore has no name.
                        if (decKey.Length <= 12)
                        {
                            return result;
                        }
                        // For example, a 20-character decrypted key yields its last 8 characters.
                        result = decKey.String.Substring(12, decKey.Length - 12);

                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Log.AuditError(ex);
                    }
                    catch
                    {
                        // N/A to release version.
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Valid product.
        /// </summary>
        public static bool IsTrusted
        {
            get
            {
                return TrustedCall.IsTrusted();
            }
        }

        /// <summary>
        /// Number of days of the trial period.
        /// </summary>
        public static int TrialDays
        {
            get
            {
                // Added to InstallDate by Days when no license is stored.
                return 30;
            }
        }

        /// <summary>
        /// Number of days remaining triggering check for license expiry.
        /// </summary>
        public static int WarnDays
        {
            get
            {
                return 5;
            }
        }

        #endregion // Reading methods


        #region Internal properties

        /// <summary>
        /// Date of first install system wide.
        /// </summary>
        public DateTime InstallDate
        {
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            get
            {
                // The default DateTime is returned if an exception occurs before any creation time
                // is read.
                DateTime installdate = new DateTime();

                try
                {
                    string windir = Environment.GetEnvironmentVariable("windir");
                    string sys32 = @"\System32";
                    // The path is windir, then sys32, then folder, then Strings.ProtocolName, then
                    // the extension. Folder and extension depend on whether the OS major version
                    // is 5.
                    string folder = (Environment.OSVersion.Version.Major == 5) ?  @"\Drivers\" : @"\System32\drivers\";
                    string files = Strings.ProtocolName;
                    string sys = (Environment.OSVersion.Version.Major == 5) ?  @".sys" : @".dll";
                    // For a missing file, File.GetCreationTime returns a fixed placeholder far
                    // below the threshold, so a missing file leads to the fallback below.
                    installdate = File.GetCreationTime(windir + sys32 + folder + files + sys);
                    // A creation time before the threshold counts as not found, and the same path
                    // is tried again with \SysWOW64 in place of \System32.
                    if (installdate < new DateTime(2013, 1, 1))
                    {
                        sys32 = @"\SysWOW64";
                        installdate = File.GetCreationTime(windir + sys32 + folder + files + sys);
                    }

                    // If the time is still too early, RegException 1090 is thrown and logged by
                    // the catch below. The too-early date is still returned rather than an error.
                    if (installdate < new DateTime(2013, 1, 1))
                    {
                        throw new RegException(1090);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Log.AuditError(ex);
                    }
                    catch
                    {
                        // N/A to release version.
                    }
                }

                return installdate;
            }
        }

        #endregion // Internal properties

        #region Genuine method called through DLL-InterOp [NOT AVAILABLE through native API]

        /// <summary>
        /// Save object to Registry.
        /// </summary>
        /// <param name="license">Deserialized strong object.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SavePersistentLicense(License license)
        {
            Registry regKey = null;

            try
            {
                // Serializes the License with the whitelisted formatter, encrypts the bytes with
                // SetEnc, and stores them as a binary value under Constants.RegAppHome in
                // LocalMachine. Exceptions are not caught here, so SaveSingleKey maps them to
                // RegException 1040.
                using (MemoryStream ms = new MemoryStream())
                {
                    // Serialize object to memory stream
                    formatter.Serialize(ms, license);
                    // Encrypt
                    byte[] serialisedBlob = secureHelper.SetEnc(ms.ToArray());

                    // Persist into registry
                    regKey = Registry.LocalMachine.Default.CreateSubKey(Constants.RegAppHome, null);
                    // The value name must match the one RetrievePersistentLicense reads.
                    regKey.SetValue("P!licenseCache", (Object)serialisedBlob, DataType.Binary);
                }
            }
            finally
            {
                // Runs whether or not the write succeeded, so the opened key is always closed.
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Retrieve object from Registry.
        /// </summary>
        /// <returns>InUse object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private License RetrievePersistentLicense()
        {
            License license = null;

            Registry regKey = null;

            try
            {
                // Retrieve from registry
                regKey = Registry.LocalMachine.Default.OpenSubKey(Constants.RegAppHome, null);
                // A missing value yields an empty array and so a null license, which Days treats
                // as trial and Username as unlicensed.
                byte[] serialisedBlob = (byte[])regKey.GetValue("P!licenseCache", new byte[0]);

                // Deserialize object
                if (serialisedBlob.Length != 0)
                {
                    // Decrypt
                    serialisedBlob = secureHelper.toHex(serialisedBlob);
                    using (MemoryStream ms = new MemoryStream(serialisedBlob))
                    {
                        // The binder limits which types the stream may name.
                        license = (License)formatter.Deserialize(ms);
                    }

                    // Validate
                    if (!(License.IsCurrentMACAddress(license.MACAddress)))
                    {
                        // A record whose stored adapter address is not present on this machine is
                        // rejected. Days reports this as -1050, and Username returns the
                        // unlicensed text.
                        throw new RegException(1100);
                    }
                }
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }

            return license;
        }
        #endregion // Genuine method called through DLL-InterOp [NOT AVAILABLE through native API]

        /// <summary>
        /// Entry point of the background thread started in the constructor.
        /// </summary>
        private static void CheckTrustedCall()
        {
            TrustedCall.Check();
        }

        #region Singleton Instance

        /// <summary>
        /// Single instance of RegManager.
        /// </summary>
        public static RegManager Instance
        {
            get
            {
                // Created when the class is first used, through the static field initializer.
                return instance;
            }
        }

        #endregion // Singleton Instance

        #region Custom types to WhiteList for Deserialization

        /// <summary>
        /// Notes: moved out of function level due to FxCop.
        /// Only deserialize to our business object class.
        /// </summary>
        private sealed class TypedDeserializationBinder : SerializationBinder
        {
            /// <summary>
            /// Matches on typeName only and ignores assemblyName. A Base64-encoded constant name
            /// maps to License, and SecureString's full name maps to SecureString.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == Encoding.UTF8.GetString(Convert.FromBase64String(@"V2lTZVZOQy5MaWJyYXJ5LlJlZ2lzdHJhdGlvbi5SZWdNYW5hZ2VyK0xpY2Vuc2U=")))
                {
                    return typeof(RegManager.License);
                }
                if (typeName == typeof(SecureString).ToString())
                {
                    return typeof(SecureString);
                }

                return null;
            }
        }

        #endregion // Custom types to WhiteList for Deserialization
    }
}
