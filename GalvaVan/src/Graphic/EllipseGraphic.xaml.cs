/*
 * An ellipse shape that selects itself on a left mouse press and keeps its move thumb's inverse
 * transform matched to its own render transform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GalvaVan.Graphic
{
    public partial class EllipseGraphic : Graphic
    {
        public const string DefaultName = "Ellipse";
        public const string TypeName = "EllipseGraphic";

        public EllipseGraphic()
        {
            InitializeComponent();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            SelectGraphic();
        }

        public override void GenerateGraphicRender()
        {
            // Nothing to update until a move thumb exists.
            if (moveThumb == null)
                return;

            // The cast yields null when the inverse is not a Transform.
            moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
        }
    }
}
