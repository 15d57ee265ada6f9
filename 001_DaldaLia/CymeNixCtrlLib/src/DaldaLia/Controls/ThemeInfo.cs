using System.Windows;

// The watermark controls take their templates from Themes/Generic.xaml; the other controls keep
// the look of the WPF control they derive from.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
