namespace DaldaLia.SupportTool.Helpers {
    /// <summary>
    /// Kind of a node in the registry tree: the exported key, a subkey, a value by its data kind, or
    /// a key that could not be read. RegistryKeyIconConverter picks the icon from it.
    /// </summary>
    internal enum RegistryKeyType {
        Root,
        Folder,
        String,
        Dword,
        Binary,
        Error
    }
}
