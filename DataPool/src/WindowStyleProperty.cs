/*
 * Holds one named colour scheme for the editing window: background, design sheet, grid, handle and
 * anchor colours, curve editing markers, cut lines and tool paths. The constructor gives a default
 * scheme with an empty name, and Clone copies the name and every colour into a new instance.
 * PreferenceProperty keeps a list of these and clones each one when it is itself cloned.
 */
using System.Windows;
using System.Windows.Media;

namespace DataPool
{
    public class WindowStyleProperty
    {
        public string Name { get; set; }

        public Color BackgroundUpperColor { get; set; }

        public Color BackgroundLowerColor { get; set; }

        public Color DesignSheetColor { get; set; }

        public Color GridColor { get; set; }

        public Color GraphicHandleColor { get; set; }

        public Color SelectedAnchorColor { get; set; }

        public Color CurveHandleLineColor { get; set; }

        public Color CurveHandlePointColor { get; set; }

        public Color CurveInsertPointColor { get; set; }

        public Color CutLineColor { get; set; }

        public Color ToolPathColor { get; set; }


        /// <summary>
        /// Name starts empty, so a new style has no name until one is set; every colour gets a
        /// named WPF colour.
        /// </summary>
        public WindowStyleProperty()
        {
            this.Name = "";
            this.BackgroundUpperColor = Colors.Navy;
            this.BackgroundLowerColor = Colors.White;
            this.DesignSheetColor = Colors.WhiteSmoke;
            this.GridColor = Colors.Gainsboro;
            this.GraphicHandleColor = Colors.DimGray;
            this.SelectedAnchorColor = Colors.Blue;
            this.CurveHandleLineColor = Colors.LightCoral;
            this.CurveHandlePointColor = Colors.Green;
            this.CurveInsertPointColor = Colors.Red;
            this.CutLineColor = Colors.DarkSlateGray;
            this.ToolPathColor = Colors.Blue;
        }

        /// <summary>
        /// Each colour is rebuilt with Color.FromRgb from its red, green and blue parts, which sets
        /// alpha to 255, so a partly transparent colour comes back opaque: a colour with alpha 128
        /// and red 255, for example, is cloned as fully opaque red.
        /// </summary>
        public WindowStyleProperty Clone()
        {
            WindowStyleProperty newProperty = new WindowStyleProperty();

            // Strings are immutable, so sharing the reference is enough for the name.
            newProperty.Name = this.Name;
            newProperty.BackgroundUpperColor = Color.FromRgb(this.BackgroundUpperColor.R, this.BackgroundUpperColor.G, this.BackgroundUpperColor.B);
            newProperty.BackgroundLowerColor = Color.FromRgb(this.BackgroundLowerColor.R, this.BackgroundLowerColor.G, this.BackgroundLowerColor.B);
            newProperty.DesignSheetColor = Color.FromRgb(this.DesignSheetColor.R, this.DesignSheetColor.G, this.DesignSheetColor.B);
            newProperty.GridColor = Color.FromRgb(this.GridColor.R, this.GridColor.G, this.GridColor.B);
            newProperty.GraphicHandleColor = Color.FromRgb(this.GraphicHandleColor.R, this.GraphicHandleColor.G, this.GraphicHandleColor.B);
            newProperty.SelectedAnchorColor = Color.FromRgb(this.SelectedAnchorColor.R, this.SelectedAnchorColor.G, this.SelectedAnchorColor.B);
            newProperty.CurveHandleLineColor = Color.FromRgb(this.CurveHandleLineColor.R, this.CurveHandleLineColor.G, this.CurveHandleLineColor.B);
            newProperty.CurveHandlePointColor = Color.FromRgb(this.CurveHandlePointColor.R, this.CurveHandlePointColor.G, this.CurveHandlePointColor.B);
            newProperty.CurveInsertPointColor = Color.FromRgb(this.CurveInsertPointColor.R, this.CurveInsertPointColor.G, this.CurveInsertPointColor.B);
            newProperty.CutLineColor = Color.FromRgb(this.CutLineColor.R, this.CutLineColor.G, this.CutLineColor.B);
            newProperty.ToolPathColor = Color.FromRgb(this.ToolPathColor.R, this.ToolPathColor.G, this.ToolPathColor.B);

            return newProperty;
        }
    }
}
