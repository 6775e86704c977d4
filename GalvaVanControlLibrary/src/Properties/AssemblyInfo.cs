using System.Windows;

// Generic.xaml holds the DesignSheet template; no per-theme dictionaries exist.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
