using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using Microsoft.Win32;

namespace DaldaLia.Windows
{
    /// <summary>
    /// The registry calls of Registry, written on Microsoft.Win32.RegistryKey: a handle is a
    /// number in a table of open keys, and the predefined keys are their KeyType values. Values
    /// cross the native buffers in the layout of the ANSI registry API, so the same code runs on
    /// Windows and on Mono's emulated registry.
    /// </summary>
    internal static class NativeMethods
    {
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_FILE_NOT_FOUND = 2;
        internal const uint ERROR_ACCESS_DENIED = 5;
        internal const uint ERROR_INVALID_HANDLE = 6;
        internal const uint ERROR_INVALID_PARAMETER = 87;
        internal const uint ERROR_MORE_DATA = 234;
        internal const uint ERROR_NO_MORE_ITEMS = 259;

        private static readonly Dictionary<ulong, RegistryKey> handles = new Dictionary<ulong, RegistryKey>();
        private static ulong nextHandle = 1;

        #region handles

        private static UIntPtr AddHandle(RegistryKey key)
        {
            if (key == null)
            {
                return UIntPtr.Zero;
            }
            lock (handles)
            {
                handles.Add(nextHandle, key);
                return new UIntPtr(nextHandle++);
            }
        }

        private static bool IsPredefined(UIntPtr hKey)
        {
            return Enum.IsDefined(typeof(KeyType), (uint)hKey.ToUInt64());
        }

        private static RegistryKey GetKey(UIntPtr hKey)
        {
            lock (handles)
            {
                RegistryKey key;
                return handles.TryGetValue(hKey.ToUInt64(), out key) ? key : null;
            }
        }

        private static RegistryView GetView(CPUType cpu)
        {
            return cpu == CPUType.KEY_WOW64_32KEY ? RegistryView.Registry32 : RegistryView.Registry64;
        }

        private static RegistryKey OpenBase(KeyType hive, CPUType cpu)
        {
            return RegistryKey.OpenBaseKey((RegistryHive)(int)hive, GetView(cpu));
        }

        /// <summary>
        /// Opens for writing where the caller may, else for reading.
        /// </summary>
        private static RegistryKey OpenExisting(RegistryKey parent, string subKey)
        {
            try
            {
                return parent.OpenSubKey(subKey, true);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                return parent.OpenSubKey(subKey, false);
            }
        }

        private static RegistryKey OpenOrThrow(KeyType hive, CPUType cpu, string subKey)
        {
            using (RegistryKey root = OpenBase(hive, cpu))
            {
                RegistryKey key = OpenExisting(root, subKey);
                if (key == null)
                {
                    throw new Win32Exception((int)ERROR_FILE_NOT_FOUND);
                }
                return key;
            }
        }

        private static uint ErrorOf(Exception ex)
        {
            return (ex is UnauthorizedAccessException || ex is SecurityException) ? ERROR_ACCESS_DENIED : ERROR_INVALID_PARAMETER;
        }

        #endregion

        #region key handle calls

        internal static uint RegCloseKey(UIntPtr hKey)
        {
            if (IsPredefined(hKey))
            {
                return ERROR_SUCCESS;
            }
            RegistryKey key;
            lock (handles)
            {
                if (!handles.TryGetValue(hKey.ToUInt64(), out key))
                {
                    return ERROR_INVALID_HANDLE;
                }
                handles.Remove(hKey.ToUInt64());
            }
            key.Close();
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// RegEnumValueA: the name and data of the value at index. Strings are ANSI with their
        /// terminating null counted in cbData.
        /// </summary>
        internal static uint RegEnumValue(UIntPtr hKey, uint index, StringBuilder name, ref uint cchName, IntPtr reserved, ref DataType type, IntPtr data, ref uint cbData)
        {
            RegistryKey key = GetKey(hKey);
            if (key == null)
            {
                return ERROR_INVALID_HANDLE;
            }
            string[] names = key.GetValueNames();
            if (index >= names.Length)
            {
                return ERROR_NO_MORE_ITEMS;
            }
            string valueName = names[index];
            if ((uint)valueName.Length >= cchName)
            {
                return ERROR_MORE_DATA;
            }
            name.Length = 0;
            name.Append(valueName);
            cchName = (uint)valueName.Length;
            byte[] bytes = ToNative(key, valueName, out type);
            uint capacity = cbData;
            cbData = (uint)bytes.Length;
            // As in the native call, too small a data buffer still returns the name and its
            // length in cchName, and cbData the size the data needs.
            if (data != IntPtr.Zero && bytes.Length > capacity)
            {
                return ERROR_MORE_DATA;
            }
            if (data != IntPtr.Zero)
            {
                Marshal.Copy(bytes, 0, data, bytes.Length);
            }
            return ERROR_SUCCESS;
        }

        private static byte[] ToNative(RegistryKey key, string valueName, out DataType type)
        {
            object value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            switch (key.GetValueKind(valueName))
            {
                case RegistryValueKind.String:
                    type = DataType.REG_SZ;
                    return Encoding.Default.GetBytes((string)value + "\0");
                case RegistryValueKind.ExpandString:
                    type = DataType.REG_EXPAND_SZ;
                    return Encoding.Default.GetBytes((string)value + "\0");
                case RegistryValueKind.MultiString:
                    type = DataType.REG_MULTI_SZ;
                    return Encoding.Default.GetBytes(String.Join("\0", (string[])value) + "\0\0");
                case RegistryValueKind.DWord:
                    type = DataType.REG_DWORD;
                    return BitConverter.GetBytes(Convert.ToInt32(value));
                case RegistryValueKind.QWord:
                    type = (DataType)11;
                    return BitConverter.GetBytes(Convert.ToInt64(value));
                case RegistryValueKind.Binary:
                    type = DataType.REG_BINARY;
                    return (byte[])value;
                default:
                    type = DataType.REG_NONE;
                    return value as byte[] ?? new byte[0];
            }
        }

        internal static uint RegEnumKeyEx(UIntPtr hKey, uint index, StringBuilder name, ref uint cchName, IntPtr reserved, IntPtr lpClass, IntPtr lpcchClass, out long lpftLastWriteTime)
        {
            lpftLastWriteTime = 0;
            RegistryKey key = GetKey(hKey);
            if (key == null)
            {
                return ERROR_INVALID_HANDLE;
            }
            string[] names = key.GetSubKeyNames();
            if (index >= names.Length)
            {
                return ERROR_NO_MORE_ITEMS;
            }
            if ((uint)names[index].Length >= cchName)
            {
                return ERROR_MORE_DATA;
            }
            name.Length = 0;
            name.Append(names[index]);
            cchName = (uint)names[index].Length;
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// RegSetValueExA: cbData bytes are read from native memory in the layout of their type;
        /// a string keeps what they hold, less its terminating nulls.
        /// </summary>
        internal static uint RegSetValue(UIntPtr hKey, string name, int reserved, DataType type, IntPtr data, uint cbData)
        {
            RegistryKey key = GetKey(hKey);
            if (key == null)
            {
                return ERROR_INVALID_HANDLE;
            }
            try
            {
                switch (type)
                {
                    case DataType.REG_SZ:
                        key.SetValue(name, Marshal.PtrToStringAnsi(data, (int)cbData).TrimEnd('\0'), RegistryValueKind.String);
                        break;
                    case DataType.REG_EXPAND_SZ:
                        key.SetValue(name, Marshal.PtrToStringAnsi(data, (int)cbData).TrimEnd('\0'), RegistryValueKind.ExpandString);
                        break;
                    case DataType.REG_MULTI_SZ:
                        byte[] block = new byte[cbData];
                        Marshal.Copy(data, block, 0, (int)cbData);
                        List<string> strings = new List<string>(Encoding.Default.GetString(block).Split('\0'));
                        while (strings.Count > 0 && strings[strings.Count - 1].Length == 0)
                        {
                            strings.RemoveAt(strings.Count - 1);
                        }
                        key.SetValue(name, strings.ToArray(), RegistryValueKind.MultiString);
                        break;
                    case DataType.REG_DWORD:
                        key.SetValue(name, Marshal.ReadInt32(data), RegistryValueKind.DWord);
                        break;
                    case DataType.REG_BINARY:
                        byte[] bytes = new byte[cbData];
                        if (cbData > 0)
                        {
                            Marshal.Copy(data, bytes, 0, (int)cbData);
                        }
                        key.SetValue(name, bytes, RegistryValueKind.Binary);
                        break;
                    default:
                        return ERROR_INVALID_PARAMETER;
                }
            }
            catch (Exception ex)
            {
                return ErrorOf(ex);
            }
            return ERROR_SUCCESS;
        }

        internal static uint RegDeleteValue(UIntPtr hKey, string name)
        {
            RegistryKey key = GetKey(hKey);
            if (key == null)
            {
                return ERROR_INVALID_HANDLE;
            }
            if (Array.IndexOf(key.GetValueNames(), name) < 0)
            {
                return ERROR_FILE_NOT_FOUND;
            }
            try
            {
                key.DeleteValue(name);
            }
            catch (Exception ex)
            {
                return ErrorOf(ex);
            }
            return ERROR_SUCCESS;
        }

        #endregion

        #region opening keys

        /// <summary>
        /// Without a host this is the predefined key itself; with one, the hive on that machine.
        /// </summary>
        internal static UIntPtr OpenRemoteBaseKey(string remoteHost, KeyType type)
        {
            if (String.IsNullOrEmpty(remoteHost))
            {
                return new UIntPtr((uint)type);
            }
            return AddHandle(RegistryKey.OpenRemoteBaseKey((RegistryHive)(int)type, remoteHost));
        }

        internal static UIntPtr CreateSubKey(UIntPtr baseKey, CPUType cpu, string subKey)
        {
            if (IsPredefined(baseKey))
            {
                return CreateSubKey((KeyType)(uint)baseKey.ToUInt64(), cpu, subKey);
            }
            return AddHandle(GetKey(baseKey).CreateSubKey(subKey));
        }

        internal static UIntPtr CreateSubKey(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey root = OpenBase(type, cpu))
            {
                return AddHandle(root.CreateSubKey(subKey));
            }
        }

        /// <summary>
        /// A key that does not exist gives UIntPtr.Zero.
        /// </summary>
        internal static UIntPtr OpenSubKey(UIntPtr baseKey, CPUType cpu, string subKey)
        {
            if (IsPredefined(baseKey))
            {
                return OpenSubKey((KeyType)(uint)baseKey.ToUInt64(), cpu, subKey);
            }
            return AddHandle(OpenExisting(GetKey(baseKey), subKey));
        }

        internal static UIntPtr OpenSubKey(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey root = OpenBase(type, cpu))
            {
                return AddHandle(OpenExisting(root, subKey));
            }
        }

        #endregion

        #region whole keys

        internal static void DeleteSubKey(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey root = OpenBase(type, cpu))
            {
                if (!IsKey(root, subKey))
                {
                    throw new Win32Exception((int)ERROR_FILE_NOT_FOUND);
                }
                root.DeleteSubKey(subKey);
            }
        }

        private static bool IsKey(RegistryKey root, string subKey)
        {
            using (RegistryKey key = root.OpenSubKey(subKey, false))
            {
                return key != null;
            }
        }

        internal static List<string> GetSubKeyNames(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey key = OpenOrThrow(type, cpu, subKey))
            {
                return new List<string>(key.GetSubKeyNames());
            }
        }

        internal static List<string> GetValueNames(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey key = OpenOrThrow(type, cpu, subKey))
            {
                return new List<string>(key.GetValueNames());
            }
        }

        internal static DaldaLia.Security.SecurityDescriptor GetSecurityDescriptor(KeyType type, CPUType cpu, string subKey)
        {
            using (RegistryKey key = OpenOrThrow(type, cpu, subKey))
            {
                return new DaldaLia.Security.SecurityDescriptor(key.GetAccessControl().GetSecurityDescriptorBinaryForm());
            }
        }

        internal static void SetSecurityDescriptor(KeyType type, CPUType cpu, string subKey, DaldaLia.Security.SecurityDescriptor descriptor)
        {
            using (RegistryKey key = OpenOrThrow(type, cpu, subKey))
            {
                RegistrySecurity security = new RegistrySecurity();
                security.SetSecurityDescriptorBinaryForm(descriptor.GetBinaryForm());
                key.SetAccessControl(security);
            }
        }

        /// <summary>
        /// Copies a key with its values and all its subkeys, creating the target where it is
        /// missing.
        /// </summary>
        internal static void CopySubKey(KeyType source, KeyType target, string subKey, CPUType sourceView, CPUType targetView)
        {
            using (RegistryKey from = OpenOrThrow(source, sourceView, subKey))
            using (RegistryKey root = OpenBase(target, targetView))
            using (RegistryKey to = root.CreateSubKey(subKey))
            {
                CopyKey(from, to);
            }
        }

        private static void CopyKey(RegistryKey from, RegistryKey to)
        {
            foreach (string name in from.GetValueNames())
            {
                to.SetValue(name, from.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), from.GetValueKind(name));
            }
            foreach (string name in from.GetSubKeyNames())
            {
                using (RegistryKey child = from.OpenSubKey(name, false))
                using (RegistryKey copy = to.CreateSubKey(name))
                {
                    CopyKey(child, copy);
                }
            }
        }

        #endregion
    }
}
