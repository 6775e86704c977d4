using System.Windows.Input;
using System.Windows.Media;

namespace GalvaVan.Graphic
{
    /// <summary>
    /// A regular polygon with VertexCount corners fitted in its box.
    /// </summary>
    public partial class PolygonGraphic : Graphic
    {
        public const string DefaultName = "Polygon";
        public const string TypeName = "PolygonGraphic";

        public PolygonGraphic()
        {
            InitializeComponent();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Runs in the preview phase so a click anywhere on the polygon selects it.
            SelectGraphic();
        }

        /// <summary>
        /// The polygon's live vertices, as drawn.
        /// </summary>
        public override PointCollection GetGraphicPoints()
        {
            return targetPolygon.Points;
        }

        public override void GenerateGraphicRender()
        {
            if (moveThumb == null)
                return;

            // The move handle gets the inverse of this graphic's transform so it stays unscaled
            // and unrotated on screen.
            moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
        }
    }
}
