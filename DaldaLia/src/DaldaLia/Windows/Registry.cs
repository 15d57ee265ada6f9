/*
 * Wraps native Windows registry handles and the calls made on them. A Registry instance holds an
 * opened key handle, and optionally the remote base key it was opened from. Its members enumerate
 * value and subkey names with RegEnumValue and RegEnumKeyEx, decode and encode value data by
 * registry type, and delete values. The nested static classes ClassesRoot, CurrentUser,
 * LocalMachine and Users each pair a Default variant with a Wow64 variant and forward to
 * NativeMethods with a hive and a view flag; their one-shot GetValue, SetValue and DeleteValue
 * open a Registry, act on it and close it in a finally block. Callers who open keys themselves
 * must call Close to release the handles, and every Wow64 member throws a Win32Exception on a
 * 32-bit system.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;

namespace DaldaLia.Windows
{
    /// <summary>
    /// An instance owns the handles passed to its constructor. Every instance member reads or
    /// writes through OpenedKey, and Close releases the handles and zeroes the fields.
    /// </summary>
    public sealed class Registry
    {
        #region "Variablen"

        /// <summary>
        /// Read once when the type is first used; this decides which view every Default class uses
        /// and whether the Wow64 members may run.
        /// </summary>
        private static bool Is64Bit = WinOS.Is64Bit;
        /// <summary>
        /// Stays zero when the key was not opened through OpenRemoteBaseKey; the CurrentUser
        /// classes pass UIntPtr.Zero explicitly, and Close skips a zero handle.
        /// </summary>
        private UIntPtr RemoteKey = UIntPtr.Zero;
        /// <summary>
        /// The handle used by ValueNames, SubKeyNames, GetValue, SetValue and DeleteValue; Close
        /// sets it back to zero.
        /// </summary>
        private UIntPtr OpenedKey = UIntPtr.Zero;

        #endregion

        #region "Konstruktoren"

        /// <summary>
        /// With only hKey given, RemoteKey stays zero, so Close releases just this one handle.
        /// </summary>
        public Registry(UIntPtr hKey)
        {
            this.OpenedKey = hKey;
        }
        /// <summary>
        /// rKey is the base key from OpenRemoteBaseKey and is closed together with hKey in Close.
        /// </summary>
        public Registry(UIntPtr hKey, UIntPtr rKey)
        {
            this.OpenedKey = hKey;
            this.RemoteKey = rKey;
        }

        #endregion

        #region "Methoden"

        #region "public"

        /// <summary>
        /// Closes the opened key first and then the remote base key. Each handle is zeroed so that
        /// calling Close twice does not close it again.
        /// </summary>
        public void Close()
        {
            if (this.OpenedKey != UIntPtr.Zero)
            {
                NativeMethods.RegCloseKey(OpenedKey);
                this.OpenedKey = UIntPtr.Zero;
            }
            if (this.RemoteKey != UIntPtr.Zero)
            {
                NativeMethods.RegCloseKey(RemoteKey);
                this.RemoteKey = UIntPtr.Zero;
            }
        }

        /// <summary>
        /// Walks the values by index from 0 until RegEnumValue reports ERROR_NO_MORE_ITEMS, so
        /// names come back in the order the API returns them and an empty key gives an empty list.
        /// A fresh list is built on each access.
        /// </summary>
        public List<string> ValueNames
        {
            get
            {
                List<string> keys = new List<string>();
                uint status, index;
                // cch counts characters in the name buffer and cbdata counts bytes in the data
                // buffer; both start at 16384 to match the capacities allocated below.
                uint cch = 16384;
                uint cbdata = 16384;
                StringBuilder name = new StringBuilder(16384);
                DataType lpType = DataType.REG_NONE;
                IntPtr data = IntPtr.Zero;
                try
                {
                    // The allocation happens inside the try block, so the finally block frees the
                    // buffer even when enumeration throws.
                    data = Marshal.AllocHGlobal(16384);
                    // Each pass resets cch and cbdata to the buffer capacities, because
                    // RegEnumValue overwrites them with the lengths it actually returned.
                    for (index = 0; ((status = NativeMethods.RegEnumValue(this.OpenedKey, index, name, ref cch, IntPtr.Zero, ref lpType, data, ref cbdata)) != NativeMethods.ERROR_NO_MORE_ITEMS); index++, cch = 16384, cbdata = 16384)
                    {
                        // ERROR_MORE_DATA means the data buffer was too small; cbdata now holds
                        // the required size, so the buffer is reallocated to that size and the
                        // same index is read again. cch now holds the name's length, so it is reset
                        // to the name buffer's capacity as well.
                        if (status == NativeMethods.ERROR_MORE_DATA)
                        {
                            Marshal.FreeHGlobal(data);
                            // For example, a 20000-byte value returns ERROR_MORE_DATA with cbdata
                            // set to 20000, and the buffer is reallocated to 20000 bytes. That
                            // larger buffer stays in use for later indices, while the loop step
                            // sets cbdata back to 16384.
                            data = Marshal.AllocHGlobal((int)cbdata);
                            cch = 16384;
                            status = NativeMethods.RegEnumValue(OpenedKey, index, name, ref cch, IntPtr.Zero, ref lpType, data, ref cbdata);
                            // If the value vanished between the two calls, enumeration ends here;
                            // any other failure on the retry raises an exception.
                            if (status == NativeMethods.ERROR_NO_MORE_ITEMS)
                                break;
                            else if (status != NativeMethods.ERROR_SUCCESS)
                                throw new System.OutOfMemoryException(StringResources.LocalizedText18());
                        }
                        {
                            // StringBuilder.ToString yields the name up to the terminating null
                            // written by the API.
                            keys.Add(name.ToString());
                        }
                    }
                }
                finally
                {
                    // After a retry, data points to the reallocated block rather than the first
                    // one, so this frees whichever block is current.
                    if (data != IntPtr.Zero)
                    {
                        // Freeing the memory allocated for the data part
                        Marshal.FreeHGlobal(data);
                    }
                }
                return keys;
            }
        }
        /// <summary>
        /// Rebuilds the full ValueNames list on every call and compares with string ==, which is
        /// ordinal and case-sensitive, so "Path" does not match "path". A null argument returns
        /// false, because no enumerated name is null.
        /// </summary>
        public bool IsValue(string value)
        {
            return (ValueNames.Find(delegate(string str) { return (str == value); }) != null);
        }

        /// <summary>
        /// Same index-driven enumeration as ValueNames, using RegEnumKeyEx. The last-write time it
        /// returns is read into a local and discarded.
        /// </summary>
        public List<string> SubKeyNames
        {
            get
            {
                List<string> keys = new List<string>();
                uint status, index;
                uint cch = 16384;
                StringBuilder name = new StringBuilder(16384);
                long lastWriteTime;
                IntPtr data = IntPtr.Zero;
                try
                {
                    data = Marshal.AllocHGlobal(16384);
                    // cch is reset on every pass because RegEnumKeyEx overwrites it with the
                    // length of the returned name.
                    for (index = 0; ((status = NativeMethods.RegEnumKeyEx(this.OpenedKey, index, name, ref cch, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out lastWriteTime)) != NativeMethods.ERROR_NO_MORE_ITEMS); index++, cch = 16384)
                    {
                        // A name longer than the 16384-character buffer is reported as an error
                        // instead of being retried.
                        if (status == NativeMethods.ERROR_MORE_DATA)
                            throw new System.OutOfMemoryException(String.Format(StringResources.LocalizedText17(), status));
                        else
                        {
                            keys.Add(name.ToString());
                        }
                    }
                }
                finally
                {
                    if (data != IntPtr.Zero)
                    {
                        // Freeing the memory allocated for the data part
                        Marshal.FreeHGlobal(data);
                    }
                }
                return keys;
            }
        }
        /// <summary>
        /// Like IsValue, this enumerates all subkeys on each call and matches names exactly,
        /// case-sensitively.
        /// </summary>
        public bool IsSubKey(string subkey)
        {
            return (SubKeyNames.Find(delegate(string str) { return (str == subkey); }) != null); ;
        }

        /// <summary>
        /// The raw value as it is stored, or null when there is none.
        /// </summary>
        public object GetValue(string value)
        {
            return GetValue(value, (object)null);
        }
        /// <summary>
        /// A bool default is stored as an integer, so the result is an int (or the converted
        /// default), not a bool.
        /// </summary>
        public object GetValue(string value, bool initvalue)
        {
            return GetValue(value, (object)(int)new BoolToIntValue(initvalue));
        }
        /// <summary>
        /// Returns initvalue when the value is missing; otherwise returns the decoded registry
        /// data, converted to the type of initvalue for enum and 16/32-bit integer defaults.
        /// </summary>
        public object GetValue(string value, object initvalue)
        {
            // result begins as initvalue, so a value that is never found falls through to the
            // conversion step with initvalue itself.
            object result = initvalue;
            uint status, index;
            uint cch = 16384;
            uint cbdata = 16384;
            StringBuilder name = new StringBuilder(16384);
            DataType lpType = DataType.REG_NONE;
            IntPtr data = IntPtr.Zero;
            try
            {
                data = Marshal.AllocHGlobal(16384);
                for (index = 0; (status = 
                    NativeMethods.RegEnumValue(this.OpenedKey, index, name, ref cch, IntPtr.Zero, ref lpType, data, ref cbdata)) != NativeMethods.ERROR_NO_MORE_ITEMS; 
                    index++, cch = 16384, cbdata = 16384)
                {
                    // Same retry as in ValueNames: the buffer grows to the size reported in cbdata,
                    // cch is reset and the value at this index is read again.
                    if (status == NativeMethods.ERROR_MORE_DATA)
                    {
                        Marshal.FreeHGlobal(data);
                        data = Marshal.AllocHGlobal((int)cbdata);
                        cch = 16384;
                        status = NativeMethods.RegEnumValue(OpenedKey, index, name, ref cch, IntPtr.Zero, ref lpType, data, ref cbdata);
                        if (status == NativeMethods.ERROR_NO_MORE_ITEMS)
                            break;
                        else if (status != NativeMethods.ERROR_SUCCESS)
                            throw new System.OutOfMemoryException(StringResources.LocalizedText18());
                    }
                    // Values are found by enumerating them and comparing names exactly, so the
                    // match is case-sensitive and a missing value leaves result at initvalue.
                    if (value == name.ToString())
                    {
                        switch (lpType)
                        {
                            case DataType.REG_BINARY:
                                // Copies exactly cbdata bytes into a new managed array, so a
                                // stored 4-byte binary value yields a byte[4].
                                result = new byte[cbdata];
                                Marshal.Copy(data, (byte[])result, 0, (int)cbdata);
                                break;
                            case DataType.REG_SZ:
                            case DataType.REG_EXPAND_SZ:
                                // The registry reports the size in bytes including the terminating
                                // null, so one byte is dropped before decoding; a zero size yields
                                // an empty string instead of a negative length.
                                result = cbdata > 0 ? Marshal.PtrToStringAnsi(data, (int)cbdata - 1) : "";
                                break;
                            case DataType.REG_MULTI_SZ:
                                // The raw block holds null-separated strings followed by an extra
                                // terminating null; the decoded text is split on '\0' and the
                                // empty trailing entries are then trimmed.
                                string str = cbdata > 0 ? Marshal.PtrToStringAnsi(data, (int)cbdata - 1) : "";
                                string[] values = str.Split(new char[] { '\0' });
                                // Trims every empty entry at the end, so a block of "a\0b\0\0"
                                // gives { "a", "b" }, and a block holding only nulls gives an
                                // empty array.
                                while (values.Length > 0 && String.IsNullOrEmpty(values[values.Length - 1]))
                                    Array.Resize(ref values, values.Length - 1);
                                result = values;
                                break;
                            case DataType.REG_DWORD:
                                // Reads the first four bytes as a signed Int32 in machine byte
                                // order, so a stored 0xFFFFFFFF comes back as -1.
                                result = Marshal.ReadInt32(data);
                                break;
                            // Any type not handled above, such as REG_QWORD, raises an exception
                            // carrying the value name.
                            default:
                                throw new System.ArgumentException(name.ToString());
                        }
                        // Stops enumerating once the requested value is found, so cbdata and
                        // lpType still describe that value.
                        break;
                    }
                }

                // The raw result is converted to the type of initvalue; if the conversion fails,
                // initvalue is returned. A found value that is not a string makes the Enum cast
                // fail, so initvalue comes back.
                if (initvalue is System.Enum)
                {
                    try
                    {
                        // Enum.Parse accepts a member name, a comma-separated list of names, or
                        // numeric text, so a stored "2" maps to the enum value 2.
                        result = Enum.Parse(initvalue.GetType(), (string)result);
                    }
                    catch { result = initvalue; }
                }

                else if (initvalue is Int16)
                {
                    try
                    {
                        result = Int16.Parse(result.ToString());
                    }
                    catch { result = initvalue; }
                }

                else if (initvalue is UInt16)
                {
                    try
                    {
                        result = UInt16.Parse(result.ToString());
                    }
                    catch { result = initvalue; }
                }

                else if (initvalue is Int32)
                {
                    try
                    {
                        result = Int32.Parse(result.ToString());
                    }
                    catch { result = initvalue; }
                }

                else if (initvalue is UInt32)
                {
                    try
                    {
                        result = UInt32.Parse(result.ToString());
                    }
                    catch { result = initvalue; }
                }
            }
            finally
            {
                if (data != IntPtr.Zero)
                {
                    // Freeing the memory allocated for the data part
                    Marshal.FreeHGlobal(data);
                }
            }
            return result;
        }
        /// <summary>
        /// Expects a string in the form "yyyy.MM.dd.HHmm", for example "2020.03.15.0930" for 09:30.
        /// Any missing value or parse failure returns initvalue.
        /// </summary>
        public DateTime GetValue(string value, DateTime initvalue)
        {
            // Passing "" as the default means a missing value returns "", which ParseExact
            // rejects, so initvalue is returned. A found value that is not a string fails the cast
            // and also returns initvalue.
            try { string v = (string)GetValue(value, ""); return DateTime.ParseExact(v, "yyyy.MM.dd.HHmm", CultureInfo.InvariantCulture); }
            catch { return initvalue; }
        }
        /// <summary>
        /// Encodes data according to type into a native buffer, writes it with RegSetValue and
        /// frees the buffer in finally. For a type not listed in the switch, Ptr stays zero and
        /// dataSize stays 0, and both are passed as they are.
        /// </summary>
        public void SetValue(string value, object data, DataType type)
        {
            // A null value is refused before any native memory is allocated.
            if (data == null) { throw new System.ArgumentNullException("data"); }
            int dataSize = 0;
            IntPtr Ptr = IntPtr.Zero;
            try
            {
                switch (type)
                {
                    case DataType.REG_BINARY:
                        {
                            // A data object that is not a byte[] throws InvalidCastException here,
                            // before any native memory is allocated.
                            byte[] toWrite = (byte[])data;
                            dataSize = toWrite.Length;
                            Ptr = Marshal.AllocHGlobal(toWrite.Length);
                            Marshal.Copy(toWrite, 0, Ptr, toWrite.Length);
                        }
                        break;
                    case DataType.REG_SZ:
                    case DataType.REG_EXPAND_SZ:
                        string text = (string)data;
                        // The length passed is the ANSI byte count with the terminating null.
                        dataSize = System.Text.Encoding.Default.GetByteCount(text) + 1;
                        // StringToHGlobalAnsi allocates the ANSI bytes plus a null terminator; for
                        // example "abc" gives a 4-byte block, matching dataSize. The block is
                        // released by FreeHGlobal in finally.
                        Ptr = Marshal.StringToHGlobalAnsi(text);
                        break;
                    case DataType.REG_MULTI_SZ:
                        string[] strings = (string[])data;
                        // The size counts each string's ANSI bytes, as GetValue decodes them, and its
                        // separator null, plus a final null, so { "ab", "c" } gives 3 + 2 + 1 = 6 bytes.
                        dataSize = 0;
                        for (int i = 0; i < strings.Length; i++)
                        {
                            dataSize += System.Text.Encoding.Default.GetByteCount(strings[i]) + 1;
                        }
                        // The final null ends the list; an empty array gives dataSize 1 and a
                        // block holding a single zero byte.
                        dataSize++;
                        // The block is sized exactly, so after the loops and the last terminator
                        // offset equals dataSize.
                        byte[] block = new byte[dataSize];
                        int offset = 0;
                        for (int i = 0; i < strings.Length; i++)
                        {
                            byte[] arr = System.Text.Encoding.Default.GetBytes(strings[i]);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                block[offset++] = arr[j];
                            }
                            block[offset++] = 0;
                        }
                        block[offset++] = 0;
                        Ptr = Marshal.AllocHGlobal(dataSize);
                        Marshal.Copy(block, 0, Ptr, block.Length);
                        break;
                    case DataType.REG_DWORD:
                        // A DWORD is always written as 4 bytes.
                        dataSize = Marshal.SizeOf(typeof(int));
                        Ptr = Marshal.AllocHGlobal(dataSize);
                        // Accepts any object whose text form parses as an Int32, so both 5 and "5"
                        // are written as the DWORD 5.
                        int dword = Int32.Parse(data.ToString());
                        Marshal.WriteInt32(Ptr, dword);
                        break;
                }
                // Any nonzero status is turned into a Win32Exception that carries the native error
                // code.
                uint status = NativeMethods.RegSetValue(this.OpenedKey, value, 0, type, Ptr, (uint)dataSize);
                if (status != NativeMethods.ERROR_SUCCESS)
                {
                    throw new System.ComponentModel.Win32Exception((int)status, String.Format(StringResources.LocalizedText21(), status));
                }
            }
            finally
            {
                if (Ptr != IntPtr.Zero)
                {
                    // Freeing the memory allocated for the data part
                    Marshal.FreeHGlobal(Ptr);
                }
            }
        }
        /// <summary>
        /// Any nonzero status, including one returned for a value that does not exist, becomes a
        /// Win32Exception carrying the native code.
        /// </summary>
        public void DeleteValue(string value)
        {
            uint status = NativeMethods.RegDeleteValue(this.OpenedKey, value);
            if (status != NativeMethods.ERROR_SUCCESS)
            {
                throw new System.ComponentModel.Win32Exception((int)status, StringResources.LocalizedText16());
            }
        }

        #endregion

        #region "public static"

        public static void CopyLMtoCU(string regKey)
        {
            CPUType cpu;
            // Copies within the view that matches the running system, so HKLM\regKey goes to
            // HKCU\regKey in the same view.
            if (Is64Bit) { cpu = CPUType.KEY_WOW64_64KEY; } else { cpu = CPUType.KEY_WOW64_32KEY; }
            NativeMethods.CopySubKey(KeyType.HKLM, KeyType.HKCU, regKey, cpu, cpu);
        }
        /// <summary>
        /// The caller's view flag applies to both source and target, so HKLM in that view is copied
        /// into HKCU in the same view.
        /// </summary>
        public static void CopyLMtoCU(string regKey, CPUType cputype)
        {
            NativeMethods.CopySubKey(KeyType.HKLM, KeyType.HKCU, regKey, cputype, cputype);
        }

        /// <summary>
        /// A key that could not be opened gives null, and its remote base key is closed.
        /// </summary>
        private static Registry Opened(UIntPtr hKey, UIntPtr rKey)
        {
            if (hKey != UIntPtr.Zero)
            {
                return new Registry(hKey, rKey);
            }
            NativeMethods.RegCloseKey(rKey);
            return null;
        }

        #endregion

        #region "structs, classes"

        /// <summary>
        /// The thread-static fields are shared by the nested Default and Wow64 classes and hold
        /// only the handles last opened on this thread. The Registry object each call returns owns
        /// those handles, and its Close releases them.
        /// </summary>
        public static class ClassesRoot
        {
            /// <summary>
            /// ThreadStatic gives each thread its own copy, which starts at zero; no initializer is
            /// used, because a field initializer would run only once, on the first thread.
            /// </summary>
            [ThreadStatic] private static UIntPtr RemoteKey;
            [ThreadStatic] private static UIntPtr OpenedKey;

            /// <summary>
            /// Works in the view chosen once from Registry.Is64Bit. regKey is a path relative to
            /// HKCR, and CreateSubKey and OpenSubKey also accept a remote host.
            /// </summary>
            public static class Default
            {
                /// <summary>
                /// On a 64-bit system the Default classes use the 64-bit view, and on a 32-bit
                /// system the 32-bit view.
                /// </summary>
                private static CPUType cpu = Registry.Is64Bit ? CPUType.KEY_WOW64_64KEY : CPUType.KEY_WOW64_32KEY;
                public static Registry CreateSubKey(string regKey, string remoteHost = null)
                {
                    // A null remoteHost is passed straight to OpenRemoteBaseKey. The returned base
                    // handle is kept by the Registry object so that Close can release it.
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKCR);
                    // The result is wrapped in a Registry without a zero check, unlike OpenSubKey,
                    // which goes through Opened and can return null.
                    OpenedKey = NativeMethods.CreateSubKey(RemoteKey, cpu, regKey);
                    return new Registry(OpenedKey, RemoteKey);
                }
                public static Registry OpenSubKey(string regKey, string remoteHost = null)
                {
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKCR);
                    OpenedKey = NativeMethods.OpenSubKey(RemoteKey, cpu, regKey);
                    // Returns null when the key could not be opened, after closing the remote base
                    // key.
                    return Opened(OpenedKey, RemoteKey);
                }
                public static void DeleteSubKey(string regKey)
                {
                    // Values and subkeys are removed first, with the depth-first recursion
                    // building child paths like "regKey\child". Only then is the now-empty key
                    // deleted.
                    foreach (string s in Registry.ClassesRoot.Default.GetValueNames(regKey)) { DeleteValue(regKey, s); }
                    foreach (string s in Registry.ClassesRoot.Default.GetSubKeyNames(regKey)) { DeleteSubKey(regKey + "\\" + s); }
                    NativeMethods.DeleteSubKey(KeyType.HKCR, cpu, regKey);
                }
                /// <summary>
                /// Thin forwarder: the hive and the view flag are added, and the path is passed on
                /// unchanged.
                /// </summary>
                public static List<string> GetSubKeyNames(string regKey)
                {
                    return NativeMethods.GetSubKeyNames(KeyType.HKCR, cpu, regKey);
                }
                public static List<string> GetValueNames(string regKey)
                {
                    return NativeMethods.GetValueNames(KeyType.HKCR, cpu, regKey);
                }
                /// <summary>
                /// Reads the descriptor of the key at regKey in the same view used by the other
                /// Default members.
                /// </summary>
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKCR, cpu, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    NativeMethods.SetSecurityDescriptor(KeyType.HKCR, cpu, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// The key is always closed, even if reading throws. If the open itself throws, the
                /// exception propagates.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        // OpenSubKey gives a fresh Registry, and its GetValue applies the
                        // initvalue conversion rules.
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                /// <summary>
                /// Goes through CreateSubKey, so the key is opened or created before the value is
                /// written. Both handles are released in finally, even when SetValue throws.
                /// </summary>
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
                /// <summary>
                /// Opens the key through CreateSubKey, so a missing key is created before the
                /// delete is attempted.
                /// </summary>
                public static void DeleteValue(string regKey, string value)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.DeleteValue(value);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }

            /// <summary>
            /// Targets the 32-bit branch by prefixing paths with Wow6432Node and opening in the
            /// 64-bit view. Each member checks Is64Bit first and throws a Win32Exception with the
            /// same code and a member-specific message.
            /// </summary>
            public static class Wow64
            {
                public static Registry CreateSubKey(string regKey, string remoteHost = null)
                {
                    // Every Wow64 member throws on a 32-bit system, where there is no separate
                    // 32-bit view.
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText05(), regKey)); }

                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKCR);
                    // Addresses the 32-bit branch explicitly through the Wow6432Node path while
                    // opening in the 64-bit view.
                    OpenedKey = NativeMethods.CreateSubKey(RemoteKey, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                    return new Registry(OpenedKey, RemoteKey);
                }
                /// <summary>
                /// As with Default, a key that cannot be opened yields null through Opened.
                /// </summary>
                public static Registry OpenSubKey(string regKey, string remoteHost = null)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText10(), regKey)); }
                
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKCR);
                    OpenedKey = NativeMethods.OpenSubKey(RemoteKey, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                    return Opened(OpenedKey, RemoteKey);
                }
                public static void DeleteSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText06(), regKey)); }
                
                    // Child names are listed under the Wow6432Node path, but the recursive calls
                    // pass the plain path, because DeleteValue and DeleteSubKey add the prefix
                    // themselves.
                    foreach (string s in Registry.ClassesRoot.Wow64.GetValueNames(@"Wow6432Node\" + regKey)) { DeleteValue(regKey, s); }
                    foreach (string s in Registry.ClassesRoot.Wow64.GetSubKeyNames(@"Wow6432Node\" + regKey)) { DeleteSubKey(regKey + "\\" + s); }
                    NativeMethods.DeleteSubKey(KeyType.HKCR, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText08(), regKey)); }
                    // The path is passed unchanged, without the Wow6432Node prefix, so callers
                    // supply it as DeleteSubKey does.
                    return NativeMethods.GetSubKeyNames(KeyType.HKCR, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static List<string> GetValueNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText09(), regKey)); }
                    return NativeMethods.GetValueNames(KeyType.HKCR, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText07(), regKey)); }
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKCR, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText22(), regKey)); }
                    NativeMethods.SetSecurityDescriptor(KeyType.HKCR, CPUType.KEY_WOW64_64KEY, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// Goes through OpenSubKey, so regKey is given without the prefix; it is added
                /// exactly once there.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                /// <summary>
                /// CreateSubKey adds the Wow6432Node prefix, so callers pass the plain path here as
                /// well.
                /// </summary>
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
                public static void DeleteValue(string regKey, string value)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.DeleteValue(value);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }
        }
        /// <summary>
        /// Works on the local HKCU hive directly, with no remote host, so every Registry created
        /// here has a zero remote key and Close releases only the opened key. Only OpenedKey is
        /// thread-static here.
        /// </summary>
        public static class CurrentUser
        {
            [ThreadStatic] private static UIntPtr OpenedKey;

            public static void CopyToWow64(string regKey)
            {
                if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText04(), regKey)); }
                // Copies within the same view by name: the source is read from the 64-bit view and
                // written to the 32-bit view.
                NativeMethods.CopySubKey(KeyType.HKCU, KeyType.HKCU, regKey, CPUType.KEY_WOW64_64KEY, CPUType.KEY_WOW64_32KEY);
            }
            /// <summary>
            /// The reverse of CopyToWow64: the source is read from the 32-bit view and written to
            /// the 64-bit view.
            /// </summary>
            public static void CopyFromWow64(string regKey)
            {
                if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText03(), regKey)); }
                NativeMethods.CopySubKey(KeyType.HKCU, KeyType.HKCU, regKey, CPUType.KEY_WOW64_32KEY, CPUType.KEY_WOW64_64KEY);
            }

            /// <summary>
            /// Uses the same view rule as the other Default classes, fixed when the class is first
            /// used.
            /// </summary>
            public static class Default
            {
                private static CPUType cpu = Registry.Is64Bit ? CPUType.KEY_WOW64_64KEY : CPUType.KEY_WOW64_32KEY;
                public static Registry CreateSubKey(string regKey)
                {
                    // This NativeMethods.CreateSubKey overload takes the hive enum directly
                    // instead of a base key handle.
                    OpenedKey = NativeMethods.CreateSubKey(KeyType.HKCU, cpu, regKey);
                    return new Registry(OpenedKey, UIntPtr.Zero);
                }
                public static Registry OpenSubKey(string regKey)
                {
                    OpenedKey = NativeMethods.OpenSubKey(KeyType.HKCU, cpu, regKey);
                    return Opened(OpenedKey, UIntPtr.Zero);
                }
                /// <summary>
                /// Unlike the HKCR and HKLM variants, this does not clear values and subkeys before
                /// deleting the key.
                /// </summary>
                public static void DeleteSubKey(string regKey)
                {
                    NativeMethods.DeleteSubKey(KeyType.HKCU, cpu, regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    return NativeMethods.GetSubKeyNames(KeyType.HKCU, cpu, regKey);
                }
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKCU, cpu, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    NativeMethods.SetSecurityDescriptor(KeyType.HKCU, cpu, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// The key is closed in finally; the result follows the conversion rules of the
                /// instance GetValue.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                /// <summary>
                /// The key is opened or created through CreateSubKey and closed in finally once the
                /// value is written.
                /// </summary>
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }

            /// <summary>
            /// Unlike the ClassesRoot and LocalMachine Wow64 classes, paths here carry no
            /// Wow6432Node prefix; the members pass regKey unchanged together with the 64-bit view
            /// flag.
            /// </summary>
            public static class Wow64
            {
                public static Registry CreateSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText05(), regKey)); }

                    OpenedKey = NativeMethods.CreateSubKey(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey);
                    return new Registry(OpenedKey, UIntPtr.Zero);
                }
                public static Registry OpenSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText10(), regKey)); }
                
                    OpenedKey = NativeMethods.OpenSubKey(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey);
                    return Opened(OpenedKey, UIntPtr.Zero);
                }
                public static void DeleteSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText06(), regKey)); }
                    // Deletes only the named key, with no prior pass over its values or subkeys.
                    NativeMethods.DeleteSubKey(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText08(), regKey)); }
                    return NativeMethods.GetSubKeyNames(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText07(), regKey)); }
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText22(), regKey)); }
                    NativeMethods.SetSecurityDescriptor(KeyType.HKCU, CPUType.KEY_WOW64_64KEY, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// Uses Wow64.OpenSubKey, so on a 32-bit system the Is64Bit check throws before any
                /// handle is opened.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ClassesRoot for HKLM: Default and Wow64 variants, optional remote host, and
        /// thread-static copies of the handles last opened on this thread.
        /// </summary>
        public static class LocalMachine
        {
            [ThreadStatic] private static UIntPtr RemoteKey;
            [ThreadStatic] private static UIntPtr OpenedKey;

            /// <summary>
            /// Copies regKey from the 64-bit view into the 32-bit view of HKLM under the same name.
            /// </summary>
            public static void CopyToWow64(string regKey)
            {
                if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText04(), regKey)); }
                NativeMethods.CopySubKey(KeyType.HKLM, KeyType.HKLM, regKey, CPUType.KEY_WOW64_64KEY, CPUType.KEY_WOW64_32KEY);
            }
            /// <summary>
            /// Copies in the opposite direction, from the 32-bit view into the 64-bit view.
            /// </summary>
            public static void CopyFromWow64(string regKey)
            {
                if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText03(), regKey)); }
                NativeMethods.CopySubKey(KeyType.HKLM, KeyType.HKLM, regKey, CPUType.KEY_WOW64_32KEY, CPUType.KEY_WOW64_64KEY);
            }

            public static class Default
            {
                private static CPUType cpu = Registry.Is64Bit ? CPUType.KEY_WOW64_64KEY : CPUType.KEY_WOW64_32KEY;
                /// <summary>
                /// Opens the HKLM base key, locally for a null remoteHost or on the named machine,
                /// and then the subkey beneath it; the Registry owns both handles.
                /// </summary>
                public static Registry CreateSubKey(string regKey, string remoteHost = null)
                {
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKLM);
                    OpenedKey = NativeMethods.CreateSubKey(RemoteKey, cpu, regKey);
                    return new Registry(OpenedKey, RemoteKey);
                }
                public static Registry OpenSubKey(string regKey, string remoteHost = null)
                {
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKLM);
                    OpenedKey = NativeMethods.OpenSubKey(RemoteKey, cpu, regKey);
                    return Opened(OpenedKey, RemoteKey);
                }
                /// <summary>
                /// Clears the key depth-first before deleting it. For "Soft" with a child "A" that
                /// holds a child "B", this deletes the values of Soft, recurses into Soft\A and
                /// then Soft\A\B, deletes B, then A, and finally Soft.
                /// </summary>
                public static void DeleteSubKey(string regKey)
                {
                    foreach (string s in Registry.LocalMachine.Default.GetValueNames(regKey)) { DeleteValue(regKey, s); }
                    foreach (string s in Registry.LocalMachine.Default.GetSubKeyNames(regKey)) { DeleteSubKey(regKey + "\\" + s); }
                    NativeMethods.DeleteSubKey(KeyType.HKLM, cpu, regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    return NativeMethods.GetSubKeyNames(KeyType.HKLM, cpu, regKey);
                }
                public static List<string> GetValueNames(string regKey)
                {
                    return NativeMethods.GetValueNames(KeyType.HKLM, cpu, regKey);
                }
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKLM, cpu, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    NativeMethods.SetSecurityDescriptor(KeyType.HKLM, cpu, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// A missing value gives initvalue after conversion; the opened key is closed in
                /// finally.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
                /// <summary>
                /// Opening through CreateSubKey means a key that did not exist is created before
                /// DeleteValue reports its error.
                /// </summary>
                public static void DeleteValue(string regKey, string value)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.DeleteValue(value);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }

            /// <summary>
            /// Paths get the Wow6432Node prefix on open, create and delete, while GetSubKeyNames
            /// and GetValueNames take the path as given.
            /// </summary>
            public static class Wow64
            {
                public static Registry CreateSubKey(string regKey, string remoteHost = null)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText05(), regKey)); }
                
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKLM);
                    OpenedKey = NativeMethods.CreateSubKey(RemoteKey, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                    return new Registry(OpenedKey, RemoteKey);
                }
                public static Registry OpenSubKey(string regKey, string remoteHost = null)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText10(), regKey)); }
                
                    RemoteKey = NativeMethods.OpenRemoteBaseKey(remoteHost, KeyType.HKLM);
                    OpenedKey = NativeMethods.OpenSubKey(RemoteKey, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                    return Opened(OpenedKey, RemoteKey);
                }
                public static void DeleteSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText06(), regKey)); }
                
                    // The listing calls pass the prefixed path because they do not add it;
                    // DeleteValue and the recursive DeleteSubKey receive the plain path and add
                    // the prefix themselves.
                    foreach (string s in Registry.LocalMachine.Wow64.GetValueNames(@"Wow6432Node\" + regKey)) { DeleteValue(regKey, s); }
                    foreach (string s in Registry.LocalMachine.Wow64.GetSubKeyNames(@"Wow6432Node\" + regKey)) { DeleteSubKey(regKey + "\\" + s); }
                    NativeMethods.DeleteSubKey(KeyType.HKLM, CPUType.KEY_WOW64_64KEY, @"Wow6432Node\" + regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText08(), regKey)); }
                    return NativeMethods.GetSubKeyNames(KeyType.HKLM, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static List<string> GetValueNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText09(), regKey)); }
                    return NativeMethods.GetValueNames(KeyType.HKLM, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText07(), regKey)); }
                    return NativeMethods.GetSecurityDescriptor(KeyType.HKLM, CPUType.KEY_WOW64_64KEY, regKey);
                }
                public static void SetSecurityDescriptor(string regKey, DaldaLia.Security.SecurityDescriptor SecurityDescriptor)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText22(), regKey)); }
                    NativeMethods.SetSecurityDescriptor(KeyType.HKLM, CPUType.KEY_WOW64_64KEY, regKey, SecurityDescriptor);
                }
                /// <summary>
                /// The prefix is added in OpenSubKey, so regKey is the plain path.
                /// </summary>
                public static object GetValue(string regKey, string value, object initvalue)
                {
                    Object result = null;
                    Registry key = null;
                    try
                    {
                        key = OpenSubKey(regKey);
                        result = key.GetValue(value, initvalue);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                    return result;
                }
                public static void SetValue(string regKey, string value, object data, DataType type)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.SetValue(value, data, type);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
                /// <summary>
                /// CreateSubKey supplies the Wow6432Node prefix before the value is deleted.
                /// </summary>
                public static void DeleteValue(string regKey, string value)
                {
                    Registry key = null;
                    try
                    {
                        key = CreateSubKey(regKey);
                        key.DeleteValue(value);
                    }
                    finally
                    {
                        if (key != null) { key.Close(); }
                    }
                }
            }
        }

        /// <summary>
        /// Offers only name listing and key deletion for HKU. Neither variant clears values or
        /// subkeys before deleting a key.
        /// </summary>
        public static class Users
        {
            public static class Default
            {
                /// <summary>
                /// Passes regKey straight through with the 32-bit view flag.
                /// </summary>
                public static void DeleteSubKey(string regKey)
                {
                    // The default view here is always the 32-bit one, whatever the system bitness.
                    NativeMethods.DeleteSubKey(KeyType.HKU, CPUType.KEY_WOW64_32KEY, regKey);
                }
                public static List<string> GetSubKeyNames(string regKey)
                {
                    return NativeMethods.GetSubKeyNames(KeyType.HKU, CPUType.KEY_WOW64_32KEY, regKey);
                }
            }
            /// <summary>
            /// Uses the 64-bit view flag with the plain path and no Wow6432Node prefix, and, like
            /// the other Wow64 classes, throws on a 32-bit system.
            /// </summary>
            public static class Wow64
            {
                public static void DeleteSubKey(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText06(), regKey)); }
                    NativeMethods.DeleteSubKey(KeyType.HKU, CPUType.KEY_WOW64_64KEY, regKey);
                }
                /// <summary>
                /// Lists subkey names of regKey under HKU in the 64-bit view.
                /// </summary>
                public static List<string> GetSubKeyNames(string regKey)
                {
                    if (!Registry.Is64Bit) { throw new System.ComponentModel.Win32Exception(0x3fbd, String.Format(StringResources.LocalizedText08(), regKey)); }
                    return NativeMethods.GetSubKeyNames(KeyType.HKU, CPUType.KEY_WOW64_64KEY, regKey);
                }
            }
        }

        #endregion

        #endregion
    }
}
