using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GalvaVan.ControlLibrary
{
	/// <summary>
	/// Half-transparent copy of a dragged element drawn in the adorner layer of the adorned element.
	/// The copy's top-left sits at (LeftOffSet, TopOffSet) plus the offset given at creation, in the
	/// adorned element's coordinates.
	/// </summary>
	public class DragAdorner : Adorner
	{
		private Rectangle _ghost;
		private Point _offset;
		private double _leftOffSet;
		private double _topOffSet;

		public DragAdorner(UIElement adornedElement, UIElement shownElement, double opacity)
			: this(adornedElement, shownElement, opacity, new Point(0, 0))
		{
		}

		public DragAdorner(UIElement adornedElement, UIElement shownElement, double opacity, Point offset)
			: base(adornedElement)
		{
			_offset = offset;

			// An element that was never laid out has no render size, so it is measured for its
			// own size.
			Size size = shownElement.RenderSize;
			if (size.Width == 0 && size.Height == 0)
			{
				shownElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				size = shownElement.DesiredSize;
			}

			VisualBrush brush = new VisualBrush(shownElement);
			brush.Opacity = opacity;

			_ghost = new Rectangle();
			_ghost.Width = size.Width;
			_ghost.Height = size.Height;
			_ghost.Fill = brush;

			this.IsHitTestVisible = false;
			this.AddVisualChild(_ghost);
		}

		public double LeftOffSet
		{
			get { return _leftOffSet; }
			set
			{
				_leftOffSet = value;
				UpdatePosition();
			}
		}

		public double TopOffSet
		{
			get { return _topOffSet; }
			set
			{
				_topOffSet = value;
				UpdatePosition();
			}
		}

		private void UpdatePosition()
		{
			AdornerLayer layer = this.Parent as AdornerLayer;
			if (layer != null)
			{
				layer.Update(this.AdornedElement);
			}
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			GeneralTransformGroup result = new GeneralTransformGroup();
			result.Children.Add(base.GetDesiredTransform(transform));
			result.Children.Add(new TranslateTransform(_leftOffSet + _offset.X, _topOffSet + _offset.Y));
			return result;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			_ghost.Measure(constraint);
			return _ghost.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			_ghost.Arrange(new Rect(_ghost.DesiredSize));
			return finalSize;
		}

		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _ghost;
		}
	}
}
