using System.Windows;

// Themes/Generic.xaml holds the default styles of the chromes, the move thumb and the primitive
// buttons; no per-theme dictionaries exist.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
