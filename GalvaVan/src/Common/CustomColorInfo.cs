/*
 * Holds the settings of one custom color: a name, a density, an output color, a mix color and a
 * render image id.
 */
using System.Windows;
using System.Windows.Media;

namespace GalvaVan.Common
{
    public class CustomColorInfo   
    {
        public string Name
        {
            get;
            set;
        }

        public double Density
        {
            get;
            set;
        }

        public Color OutputColor
        {
            get;
            set;
        }

        public Color MixColor
        {
            get;
            set;
        }

        public int RenderImageId
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults: an empty name, density 100, both colors black and render image id 0.
        /// </summary>
        public CustomColorInfo()
        {
            Name = "";
            Density = 100;
            OutputColor = Colors.Black;
            MixColor = Colors.Black;
            RenderImageId = 0;
        }

    }
}
