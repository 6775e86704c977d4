using System.Collections.Generic;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Maps a fixed layer's output type to the prefix of its preview and output template keys,
    /// e.g. "Print" + "Preview" + "RectangleGraphic". The output type is the index of the device
    /// capability bit (DeviceCapability.Decode): 0 inkjet print, 1 UV print, 2 sheet cut,
    /// 3 impact print.
    /// </summary>
    public class PreviewResourceNameDictionary : Dictionary<int, string>
    {
        public static PreviewResourceNameDictionary Instance
        {
            get { return singleton; }
        }

        private static PreviewResourceNameDictionary singleton = new PreviewResourceNameDictionary();

        private PreviewResourceNameDictionary()
        {
            Add(0, "Print");
            Add(1, "Print");
            Add(2, "Cut");
            Add(3, "Print");
        }
    }
}
