using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using DaldaLia.Security;
using WiSeVNCplatform;

namespace WiSeVNC.Manager
{
    /// <summary>
    /// The SDDL editor: Windows' access control editor (aclui.dll) over an SDDL rule, with two
    /// rights, client connections and client settings. Windows only.
    /// </summary>
    [ComVisible(true)]
    internal sealed class GroupFrm : ISecurityInformation
    {
        private const uint SI_EDIT_PERMS = 0x0, SI_ADVANCED = 0x10, SI_PAGE_TITLE = 0x800;
        private const uint SDDL_REVISION_1 = 1;

        private readonly string machineName;
        private string rule;
        private bool saved;
        private SI_OBJECT_INFO objectInfo;
        private IntPtr accessRights;
        private uint accessCount;

        public GroupFrm(string machineName, string sddl)
        {
            this.machineName = machineName;
            this.rule = sddl;
        }

        /// <summary>
        /// Shows the editor; true when the user applied a new rule.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            SI_ACCESS[] rights =
            {
                new SI_ACCESS(SI_ACCESS_MASK.GenericAll, Strings.SDDLEditorAccessRightConnections, SI_ACCESS_FLAG.SI_ACCESS_GENERAL | SI_ACCESS_FLAG.SI_ACCESS_SPECIFIC),
                new SI_ACCESS(SI_ACCESS_MASK.GenericRead, Strings.SDDLEditorAccessRightSettings, SI_ACCESS_FLAG.SI_ACCESS_GENERAL | SI_ACCESS_FLAG.SI_ACCESS_SPECIFIC)
            };
            SI_OBJECT_INFO info = new SI_OBJECT_INFO
            {
                dwFlags = SI_EDIT_PERMS | SI_ADVANCED | SI_PAGE_TITLE,
                pszServerName = Marshal.StringToHGlobalUni(machineName),
                pszObjectName = Marshal.StringToHGlobalUni(Strings.ProductName),
                pszPageTitle = Marshal.StringToHGlobalUni(Strings.SDDLEditorTabTitle)
            };
            objectInfo = info;
            accessCount = (uint)rights.Length;
            accessRights = Marshal.AllocHGlobal(SI_ACCESS.SizeOf * rights.Length);
            try
            {
                for (int i = 0; i < rights.Length; i++)
                    Marshal.StructureToPtr(rights[i], accessRights + i * SI_ACCESS.SizeOf, false);
                if (!EditSecurity(owner == null ? IntPtr.Zero : new WindowInteropHelper(owner).Handle, this))
                    throw new Win32Exception();
                return saved;
            }
            finally
            {
                for (int i = 0; i < rights.Length; i++)
                    Marshal.DestroyStructure(accessRights + i * SI_ACCESS.SizeOf, typeof(SI_ACCESS));
                Marshal.FreeHGlobal(accessRights);
                Marshal.FreeHGlobal(info.pszServerName);
                Marshal.FreeHGlobal(info.pszObjectName);
                Marshal.FreeHGlobal(info.pszPageTitle);
            }
        }

        public string GetRule()
        {
            return rule;
        }

        #region ISecurityInformation

        void ISecurityInformation.GetObjectInformation(IntPtr pObjectInfo)
        {
            Marshal.StructureToPtr(objectInfo, pObjectInfo, false);
        }

        void ISecurityInformation.GetSecurity(uint requestedInformation, out IntPtr ppSecurityDescriptor, bool fDefault)
        {
            // The editor frees the descriptor with LocalFree, as this call allocates it.
            if (!ConvertStringSecurityDescriptorToSecurityDescriptor(rule, SDDL_REVISION_1, out ppSecurityDescriptor, IntPtr.Zero))
                throw new Win32Exception();
        }

        void ISecurityInformation.SetSecurity(uint securityInformation, IntPtr pSecurityDescriptor)
        {
            IntPtr text;
            if (!ConvertSecurityDescriptorToStringSecurityDescriptor(pSecurityDescriptor, SDDL_REVISION_1, securityInformation, out text, IntPtr.Zero))
                throw new Win32Exception();
            rule = Marshal.PtrToStringUni(text);
            LocalFree(text);
            saved = true;
        }

        void ISecurityInformation.GetAccessRights(IntPtr pguidObjectType, uint dwFlags, out IntPtr ppAccess, out uint pcAccesses, out uint piDefaultAccess)
        {
            ppAccess = accessRights;
            pcAccesses = accessCount;
            piDefaultAccess = 0;
        }

        void ISecurityInformation.MapGeneric(IntPtr pguidObjectType, IntPtr pAceFlags, ref uint pMask)
        {
        }

        void ISecurityInformation.GetInheritTypes(out IntPtr ppInheritTypes, out uint pcInheritTypes)
        {
            ppInheritTypes = IntPtr.Zero;
            pcInheritTypes = 0;
        }

        void ISecurityInformation.PropertySheetPageCallback(IntPtr hwnd, uint uMsg, int uPage)
        {
        }

        #endregion

        [StructLayout(LayoutKind.Sequential)]
        private struct SI_OBJECT_INFO
        {
            public uint dwFlags;
            public IntPtr hInstance;
            public IntPtr pszServerName;
            public IntPtr pszObjectName;
            public IntPtr pszPageTitle;
            public Guid guidObjectType;
        }

        [DllImport("aclui.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EditSecurity(IntPtr hwndOwner, ISecurityInformation psi);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "ConvertStringSecurityDescriptorToSecurityDescriptorW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ConvertStringSecurityDescriptorToSecurityDescriptor(string sddl, uint revision, out IntPtr securityDescriptor, IntPtr size);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "ConvertSecurityDescriptorToStringSecurityDescriptorW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ConvertSecurityDescriptorToStringSecurityDescriptor(IntPtr securityDescriptor, uint revision, uint securityInformation, out IntPtr sddl, IntPtr length);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr memory);
    }

    /// <summary>
    /// The callbacks of Windows' access control editor (aclui.dll), in their native order.
    /// </summary>
    [ComImport, Guid("965FC360-16FF-11d0-91CB-00AA00BBB723"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ISecurityInformation
    {
        void GetObjectInformation(IntPtr pObjectInfo);
        void GetSecurity(uint requestedInformation, out IntPtr ppSecurityDescriptor, [MarshalAs(UnmanagedType.Bool)] bool fDefault);
        void SetSecurity(uint securityInformation, IntPtr pSecurityDescriptor);
        void GetAccessRights(IntPtr pguidObjectType, uint dwFlags, out IntPtr ppAccess, out uint pcAccesses, out uint piDefaultAccess);
        void MapGeneric(IntPtr pguidObjectType, IntPtr pAceFlags, ref uint pMask);
        void GetInheritTypes(out IntPtr ppInheritTypes, out uint pcInheritTypes);
        void PropertySheetPageCallback(IntPtr hwnd, uint uMsg, int uPage);
    }
}
