/*
 * Fills the color dialog's custom colors with 24 random RGB colors. Each new color must differ
 * from every solid edge or fill color in the current shapes, and from the colors already chosen.
 * Image graphics are skipped when collecting colors. Each accepted color is written to the
 * matching entry of CustomColorInfoHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using System.Xml.Linq;
using System.Drawing;

namespace GalvaVan.Converter
{
    /// <summary>
    /// Custom color converter.
    /// </summary>
    public class CustomColorConverter
    {
        /// <summary>
        /// The loop writes holder entries 0 through 23, so the holder needs at least this many
        /// entries.
        /// </summary>
        private static int CustomColors = 24;

        /// <summary>
        /// Build a custom color table for use in the color dialog custom colors section.
        /// Selects distinct random colors that are not already used as solid edge or
        /// fill colors in the current design.
        /// </summary>
        public static void GenerateCustomColorTable()
        {
            MasterDesignDataModel mddminstance = MasterDesignDataModel.GetInstance();
            List<System.Windows.Media.Color> colorList = new List<System.Windows.Media.Color>();

            foreach (XElement element in mddminstance.ShapesDocument)
            {
                string graphicTypeName = element.GetAttribute("GraphicTypeName");
                if (graphicTypeName == "ImageGraphic")
                    continue;
                XElement edgeColors = element.Element("EdgeColors");
                if (edgeColors != null)
                {
                    // Only spot color type 0 is collected; shapes with other edge types add
                    // nothing.
                    int spotColorTypeValue = edgeColors.XParserInt("SpotColorType");
                    if (spotColorTypeValue == 0)
                    {
                        // == solidColor
                        System.Windows.Media.Color c = edgeColors.XParserColor("Color");
                        colorList.Add(c);
                    }
                }

                XElement solidFillColors = element.Element("SolidFillColors");
                if (solidFillColors != null)
                {
                    int spotColorTypeValue = solidFillColors.XParserInt("SpotColorType");
                    if (spotColorTypeValue == 0)
                    {
                        System.Windows.Media.Color c = solidFillColors.XParserColor("Color");
                        colorList.Add(c);
                    }
                }
            }

            List<System.Windows.Media.Color> customColorsList = new List<System.Windows.Media.Color>();
            // The unchecked cast keeps the low 32 bits of the tick count, so each call seeds
            // differently.
            int seed = unchecked((int)DateTime.Now.Ticks);
            Random random = new Random(seed);
            for (int i = 0; i < CustomColors; i++)
            {
                while (true)
                {
                    // random.Next() is a non-negative int read as ARGB; only its red, green and
                    // blue bytes are kept, so alpha is always 255.
                    System.Drawing.Color colorGDI32 = System.Drawing.Color.FromArgb(random.Next());
                    System.Windows.Media.Color colorWPF = System.Windows.Media.Color.FromRgb(colorGDI32.R, colorGDI32.G, colorGDI32.B);
                    // A candidate used in the design, or already picked, is redrawn. The loop ends
                    // only once an unused color turns up.
                    int existsCount = colorList.Where(x => x.Equals(colorWPF)).Count();
                    if (existsCount > 0)
                        continue;
                    int existsCountAtCustomColorList = customColorsList.Where(x => x.Equals(colorWPF)).Count();
                    if (existsCountAtCustomColorList > 0)
                        continue;
                    customColorsList.Add(colorWPF);
                    break;
                }
                // customColorsList[i] is the color just added, since exactly one color is added
                // per pass.
                CustomColorInfoHolder.Instance[i].OutputColor = customColorsList[i];
            }
        }
    }
}
