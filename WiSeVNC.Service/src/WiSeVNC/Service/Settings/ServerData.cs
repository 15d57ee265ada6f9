/*
 * Holds the VNC server's settings as one object, starting from built-in defaults, and moves them
 * to and from a registry key under the local machine hive. Every public property setter updates
 * its field and raises PropertyChanged, so a bound view sees each change, including changes made
 * while loading from the registry. ReadRegistry and WriteRegistry pair registry value names with
 * properties, and each hands the encoding list its own load or save step. IsDifferent checks only
 * the port and the read and write timeouts against the stored values, while the equality operators
 * compare every setting.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using DaldaLia.Windows;

using WiSeVNC.Server.Helpers;
using WiSeVNC.Library.Helpers;
using WiSeVNC.Service.Helpers;

namespace WiSeVNC.Service.Settings
{
    /// <summary>
    /// Each public property carries DataMember, so data contract serialization carries the
    /// properties rather than the private fields behind them.
    /// </summary>
    [Serializable, DataContract()]
    public sealed class ServerData: INotifyPropertyChanged
    {
        /// <summary>
        /// Registry value names used by ReadRegistry, WriteRegistry and IsDifferent; renaming one
        /// makes the stored value under the old name unreachable, so the default is used instead.
        /// </summary>
        internal const string ENABLED        = "Enabled";
        internal const string ASK_USER       = "AskUser";

        internal const string USE_FIREWALL   = "UseFirewall";

        internal const string INPUT_RULE     = "InputRule";
        internal const string SCREEN_RULE    = "ScreenRule";

        internal const string DISABLE_AEROGLASS = "DisableAeroGlass";
        internal const string DISABLE_WALLPAPER = "DisableWallpaper";

        internal const string SIMULATE_CURSOR="Simulate_Cursor";

        internal const string SHARING_RULE   = "SharingRule";

        internal const string USE_PIXELFORMAT = "UsePixelFormat";

        internal const string PORTNUMBER        = "PortNumber";
        internal const string TIMEOUT_READ      = "TimeoutRead";
        internal const string TIMEOUT_WRITE     = "TimeoutWrite";
        internal const string TIMEOUT_ACCEPTANCE= "TimeoutAcceptance";

        /// <summary>
        /// Backing fields. The constructor writes these directly, so building an object raises no
        /// PropertyChanged events.
        /// </summary>
        EncodingTypes encodingtypes;
        bool isenabled;
        bool askuser;
        bool usefirewall;
        InputRule inputrule;
        ScreenRule screenrule;
        bool disableaeroglass;
        bool disablewallpaper;
        bool simulatecursor;
        SharingRule sharingrule;
        PixelFormatType usepixelformat;
        ushort port;
        int timeoutread, timeoutwrite, timeoutacceptance;

        /// <summary>
        /// Sets the defaults. These match the fallbacks in ReadRegistry, so a missing registry
        /// value yields the same setting as a new object. AskUser and SimulateCursor are left at
        /// false.
        /// </summary>
        public ServerData()
        {
            encodingtypes = new EncodingTypes { 
                EncodingType.ZRLE,
                EncodingType.Hextile,
                EncodingType.RRE,
                EncodingType.CoRRE,
                EncodingType.Raw
            };

            isenabled = true;
            usefirewall = true;
            inputrule =InputRule.Both;
            screenrule = ScreenRule.Primary;
            disableaeroglass = true;
            disablewallpaper = true;
            sharingrule = SharingRule.KeepExisting;
            usepixelformat = PixelFormatType.PF_16BPP;
            port = 5900;
            timeoutread = 10;
            timeoutwrite = 10;
            timeoutacceptance = 30;
        }

#region comparison operators

        /// <summary>
        /// Two null references count as equal and one null as unequal. The casts to object stop
        /// these checks from calling this operator again and recursing.
        /// </summary>
        public static bool operator == (ServerData obj1, ServerData obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
                return true;

            if ((object)obj1 == null || (object)obj2 == null)
                return false;

            // Compares every setting, including the encoding list, which uses whatever == the
            // EncodingTypes type provides.
            return (obj1.isenabled == obj2.isenabled)
                && (obj1.askuser == obj2.askuser)
                && (obj1.usefirewall == obj2.usefirewall)
                && (obj1.inputrule == obj2.inputrule)
                && (obj1.screenrule == obj2.screenrule)
                && (obj1.EncodingTypes == obj2.EncodingTypes)
                && (obj1.disableaeroglass == obj2.disableaeroglass)
                && (obj1.disablewallpaper == obj2.disablewallpaper)
                && (obj1.simulatecursor == obj2.simulatecursor)
                && (obj1.sharingrule == obj2.sharingrule)
                && (obj1.usepixelformat == obj2.usepixelformat)
                && (obj1.port == obj2.port)
                && (obj1.timeoutread == obj2.timeoutread)
                && (obj1.timeoutwrite == obj2.timeoutwrite)
                && (obj1.timeoutacceptance == obj2.timeoutacceptance);
        }

        /// <summary>
        /// Defined through == so the two operators always give opposite answers, including when one
        /// or both sides are null.
        /// </summary>
        public static bool operator != (ServerData obj1, ServerData obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Joins all settings except the encoding list into one string and hashes it. With the
        /// defaults, the string is
        /// "TrueFalseTrueBothPrimaryTrueTrueFalseKeepExistingPF_16BPP5900101030". Objects equal
        /// under == build the same string, so they always get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}",
                isenabled,
                askuser,
                usefirewall,
                inputrule,
                screenrule,
                disableaeroglass,
                disablewallpaper,
                simulatecursor,
                sharingrule,
                usepixelformat,
                port,
                timeoutread,
                timeoutwrite,
                timeoutacceptance).GetHashCode();
        }

        /// <summary>
        /// Any object that is not a ServerData, or is null, makes the as-cast yield null and the
        /// result false. Otherwise the work is done by ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServerData sd = obj as ServerData;
            if (sd == null)
                return false;

            return (this == sd);
        }
#endregion

#region properties

        /// <summary>
        /// Like most setters here, assigning the current value again raises no event; only a real
        /// change notifies listeners.
        /// </summary>
        [DataMember]
        public bool IsEnabled
        {
            get { return (isenabled); }
            set {
                if (isenabled != value)
                {
                    isenabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        
        [DataMember]
        public bool AskUser
        {
            get { return (askuser); }
            set {
                if (askuser != value)
                {
                    askuser = value;
                    OnPropertyChanged("AskUser");
                }
            }
        }


        [DataMember]
        public bool UseFirewall
        {
            get { return (usefirewall); }
            set {
                if (usefirewall != value)
                {
                    usefirewall = value;
                    OnPropertyChanged("UseFirewall");
                }
            }
        }

        [DataMember]
        public InputRule InputRule
        {
            get { return (inputrule); }
            set {
                if (inputrule != value)
                {
                    inputrule = value;
                    OnPropertyChanged("InputRule");
                }
            }
        }

        [DataMember]
        public ScreenRule ScreenRule
        {
            get { return (screenrule); }
            set {
                if (screenrule != value)
                {
                    screenrule = value;
                    OnPropertyChanged("ScreenRule");
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises PropertyChanged on every assignment,
        /// even when the same list is assigned.
        /// </summary>
        [DataMember]
        public EncodingTypes EncodingTypes
        {
            get { return (encodingtypes); }
            set {
                encodingtypes = value;// always deemed 'different'
                OnPropertyChanged("EncodingTypes");
            }
        }

        [DataMember]
        public bool DisableAeroGlass
        {
            get { return (disableaeroglass); }
            set {
                if (disableaeroglass != value)
                {
                    disableaeroglass = value;
                    OnPropertyChanged("DisableAeroGlass");
                }
            }
        }

        [DataMember]
        public bool DisableWallpaper
        {
            get { return (disablewallpaper); }
            set {
                if (disablewallpaper != value)
                {
                    disablewallpaper = value;
                    OnPropertyChanged("DisableWallpaper");
                }
            }
        }

        [DataMember]
        public bool SimulateCursor
        {
            get { return (simulatecursor); }
            set {
                if (simulatecursor != value)
                {
                    simulatecursor = value;
                    OnPropertyChanged("SimulateCursor");
                }
            }
        }

        [DataMember]
        public SharingRule SharingRule
        {
            get { return (sharingrule); }
            set {
                if (sharingrule != value)
                {
                    sharingrule = value;
                    OnPropertyChanged("SharingRule");
                }
            }
        }

        [DataMember]
        public PixelFormatType UsePixelFormat
        {
            get { return (usepixelformat); }
            set {
                if (usepixelformat != value)
                {
                    usepixelformat = value;
                    OnPropertyChanged("UsePixelFormat");
                }
            }
        }

        [DataMember]
        public ushort Port
        {
            get { return (port); }
            set {
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        [DataMember]
        public int TimeoutRead
        {
            get { return (timeoutread); }
            set {
                if (timeoutread != value)
                {
                    timeoutread = value;
                    OnPropertyChanged("TimeoutRead");
                }
            }
        }

        [DataMember]
        public int TimeoutWrite
        {
            get { return (timeoutwrite); }
            set {
                if (timeoutwrite != value)
                {
                    timeoutwrite = value;
                    OnPropertyChanged("TimeoutWrite");
                }
            }
        }

        [DataMember]
        public int TimeoutAcceptance
        {
            get { return (timeoutacceptance); }
            set {
                if (timeoutacceptance != value)
                {
                    timeoutacceptance = value;
                    OnPropertyChanged("TimeoutAcceptance");
                }
            }
        }
#endregion

#region io methods

        /// <summary>
        /// Loads every setting from the application key through the property setters, so each value
        /// that changes raises PropertyChanged. If the key cannot be opened, nothing is changed,
        /// including the encoding list.
        /// </summary>
        internal void ReadRegistry()
        {
            Registry key = null;
            try
            {
                // Opened read-only. A missing key gives null, which the check below turns into a
                // no-op.
                key = Registry.LocalMachine.Default.OpenSubKey(Constants.RegAppHome, null);
                if (key != null)
                {
                    // Flags are stored as integers: any nonzero value gives true and 0 gives
                    // false. For example, a stored Enabled of 0 sets IsEnabled to false; when the
                    // value is absent, the fallback 1 gives true.
                    this.IsEnabled  = ((int)key.GetValue(ENABLED, 1) != 0);
                    this.AskUser    = ((int)key.GetValue(ASK_USER, 0) != 0);

                    this.UseFirewall= ((int)key.GetValue(USE_FIREWALL, 1) != 0);

                    // The value read is cast straight to the enum type. The fallback is the same
                    // default the constructor uses.
                    this.InputRule     = (InputRule)key.GetValue(INPUT_RULE, InputRule.Both);
                    this.ScreenRule    = (ScreenRule)key.GetValue(SCREEN_RULE, ScreenRule.Primary);

                    this.DisableAeroGlass = ((int)key.GetValue(DISABLE_AEROGLASS, 1) != 0);
                    this.DisableWallpaper = ((int)key.GetValue(DISABLE_WALLPAPER, 1) != 0);

                    this.SimulateCursor   = ((int)key.GetValue(SIMULATE_CURSOR, 0)!=0);

                    this.SharingRule     = (SharingRule)key.GetValue(SHARING_RULE, SharingRule.KeepExisting);

                    this.UsePixelFormat  = (PixelFormatType)key.GetValue(USE_PIXELFORMAT, PixelFormatType.PF_16BPP);

                    // The fallback is boxed as a ushort, so a missing PortNumber unboxes cleanly
                    // to 5900.
                    this.Port            = (ushort)key.GetValue(PORTNUMBER, (ushort)5900);

                    this.TimeoutRead     = (int)key.GetValue(TIMEOUT_READ, 10);
                    this.TimeoutWrite    = (int)key.GetValue(TIMEOUT_WRITE, 10);
                    this.TimeoutAcceptance = (int)key.GetValue(TIMEOUT_ACCEPTANCE, 30);

                    // Runs only after the key has opened, and the encoding list reads its own
                    // stored data rather than using this key.
                    this.EncodingTypes.LoadFromRegistry();
                }
            }
            finally
            {
                // Runs whether the reads succeed or throw, so the key handle is always released.
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
        }

        /// <summary>
        /// Stores every setting under the application key, creating the key if it does not yet
        /// exist. The encoding list is saved last, by its own method.
        /// </summary>
        internal void WriteRegistry()
        {
            Registry key = null;
            try
            {
                // CreateSubKey opens the key if it exists or creates it if not, so writing works
                // the first time the settings are saved.
                key = Registry.LocalMachine.Default.CreateSubKey(Constants.RegAppHome, null);
                if (key != null)
                {
                    // Flags are written as DWORD 1 or 0, the form ReadRegistry tests against zero.
                    key.SetValue(ENABLED, this.IsEnabled ? 1 : 0, DataType.DWord);
                    key.SetValue(ASK_USER, this.AskUser ? 1 : 0, DataType.DWord);
                    key.SetValue(USE_FIREWALL, this.UseFirewall ? 1 : 0, DataType.DWord);

                    // Enum settings are stored as their names as strings, such as "Both" for
                    // InputRule.Both.
                    key.SetValue(INPUT_RULE, this.InputRule.ToString(), DataType.String);
                    key.SetValue(SCREEN_RULE, this.ScreenRule.ToString(), DataType.String);

                    key.SetValue(DISABLE_AEROGLASS, this.DisableAeroGlass ? 1 : 0, DataType.DWord);
                    key.SetValue(DISABLE_WALLPAPER, this.DisableWallpaper ? 1 : 0, DataType.DWord);

                    key.SetValue(SIMULATE_CURSOR, this.SimulateCursor ? 1 : 0, DataType.DWord);

                    key.SetValue(SHARING_RULE, this.SharingRule.ToString(), DataType.String);

                    key.SetValue(USE_PIXELFORMAT, this.UsePixelFormat.ToString(), DataType.String);

                    // Port and the three timeouts are written as DWORD numbers.
                    key.SetValue(PORTNUMBER, this.Port, DataType.DWord);

                    key.SetValue(TIMEOUT_READ, this.TimeoutRead, DataType.DWord);
                    key.SetValue(TIMEOUT_WRITE, this.TimeoutWrite, DataType.DWord);
                    key.SetValue(TIMEOUT_ACCEPTANCE, this.TimeoutAcceptance, DataType.DWord);

                    // Like the load step, this runs only once the key is available.
                    this.EncodingTypes.SaveToRegistry();
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }

        }

        /// <summary>
        /// Compares the stored port, read timeout and write timeout with the current properties;
        /// any mismatch gives true. The other settings, including the acceptance timeout, play no
        /// part. A missing stored value is compared as its default, so a stored port of 5900
        /// against a current Port of 5901 gives true.
        /// </summary>
        internal bool IsDifferent()
        {
            Registry key = null;
            try
            {
                key = Registry.LocalMachine.Default.OpenSubKey(Constants.RegAppHome, null);
                if (key != null)
                {
                    // Uses the same fallbacks as ReadRegistry, so an absent value matches an
                    // object still holding its defaults.
                    ushort portnumber = (ushort)key.GetValue(PORTNUMBER, (ushort)5900);
                    int readtimeout = (int)key.GetValue(TIMEOUT_READ, 10);
                    int writetimeout = (int)key.GetValue(TIMEOUT_WRITE, 10);

                    // The return happens inside the try, so the finally block below closes the key
                    // before the result reaches the caller.
                    return (portnumber != this.Port)
                        || (readtimeout != this.TimeoutRead)
                        || (writetimeout != this.TimeoutWrite);
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }

            // Reached only when the key could not be opened, so having no stored settings counts
            // as no difference.
            return false;
        }
#endregion

#region notify property change

        /// <summary>
        /// Raised by the property setters, including while ReadRegistry applies values, so
        /// subscribers also see changes made by loading from the registry.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers. The argument is the property's name as a
        /// literal string, so a renamed property must have its string changed too.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
#endregion
    }
}
