/*
 * Lets the user drag a handle to set a star graphic's concave depth. On drag start it selects the
 * item and caches the item's center, top-right corner and the offset between them. On each move it
 * maps the pointer back through the item's rotation and skew, turns the pointer's offset from
 * center into X and Y ratios, writes them to the ConcaveDepth attribute and re-renders the star.
 * SetPreviousDocument at drag start and TransitionUndoRedoList at drag end bracket the edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs {
    public class StarConcaveThumb : Thumb {
        /// <summary>
        /// Resolved from DataContext on drag start; its own DataContext is the XElement that holds
        /// the shape's attributes.
        /// </summary>
        private ContentControl _designerItem;
        private Point _centerPoint;
        private Point _upperPoint;
        /// <summary>
        /// Offset from center to top-right corner; it is the denominator of both ratios, so its Y
        /// is negative when the top lies above the center.
        /// </summary>
        private Point _deltaPoint;
        private Canvas _canvas;

        public StarConcaveThumb() {
            DragStarted += StarConcaveThumb_DragStarted;
            DragDelta += StarConcaveThumb_DragDelta;
            DragCompleted += StarConcaveThumb_DragCompleted;
        }

        private void StarConcaveThumb_DragStarted(object sender, DragStartedEventArgs e) {
            ThumbUtility.InitializedSelectedDocument();
            _designerItem = this.DataContext as ContentControl;
            MasterDesignViewModel.GetInstance().AddSelectedDocument(_designerItem.DataContext as XElement);

            _canvas = ThumbUtility.MakeCanvas(_designerItem);
            // With no canvas, the points below are not recomputed and keep their earlier values.
            if (_canvas == null) return;
            _centerPoint = ThumbUtility.MakeCenterPoint(_designerItem, _canvas);

            XElement contentControlElement = _designerItem.DataContext as XElement;
            Point tls = contentControlElement.GetXElementTopLeft();
            Size widthheight = contentControlElement.GetXElementWidthHeight();
            // Top-right corner in unrotated layout coordinates; it marks where a ratio reaches 1.
            _upperPoint = new Point(tls.X + widthheight.Width, tls.Y);
            _deltaPoint = new Point(_upperPoint.X - _centerPoint.X,
                                    _upperPoint.Y - _centerPoint.Y);

            MasterDesignViewModel.GetInstance().SelectContextBar(contentControlElement);

            // Pairs with TransitionUndoRedoList in DragCompleted, so the call order across the
            // drag matters.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
        }

        private void StarConcaveThumb_DragDelta(object sender, DragDeltaEventArgs e) {
            XElement contentControlElement = _designerItem.DataContext as XElement;
            Point tls = contentControlElement.GetXElementTopLeft();
            Size widthheight = contentControlElement.GetXElementWidthHeight();
            double rotateangle = contentControlElement.GetXElementRotateAngle();
            double skewangle = contentControlElement.GetXElementSkewAngle();
            Point current = Mouse.GetPosition(_canvas);
            // Passes the rotation angle and cached center to TransformUtility.AffinTransformBack,
            // so the ratios below are measured in the item's own axes.
            Point start = TransformUtility.AffinTransformBack(0.0, 0.0, rotateangle, 0.0, 0.0, _centerPoint, current);
            double skewradian = PolygonPointsUtility.DegreeToRadiun(skewangle);
            // Undoes the skew by shifting X in proportion to the distance from the vertical
            // middle: at 45° skew, a point 10 above the middle gains 10 in X.
            double deltaheight = (tls.Y + widthheight.Height / 2.0 - start.Y) * Math.Tan(skewradian);
            start.X += deltaheight;
            Point xy = new Point(start.X - _centerPoint.X,
                                 start.Y - _centerPoint.Y);
            // The skew-corrected point picks the clamp case and its offset from center gives the
            // ratio.
            double concaveDepthX = CalculationPointX(start, xy.X);
            double concaveDepthY = CalculationPointY(start, xy.Y);
            Point concaveDepth = new Point(concaveDepthX, concaveDepthY);
            (_designerItem.DataContext as XElement).SetAttribute("ConcaveDepth", concaveDepth.ToString());
            (_designerItem as StarGraphic).GenerateGraphicRender();
        }

        private void StarConcaveThumb_DragCompleted(object sender, DragCompletedEventArgs e) {
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }

        /// <summary>
        /// Returns 0 on the center side, 1 past the outer edge, otherwise a linear ratio: center
        /// 100, corner 150, pointer 130 gives 30/50 = 0.6.
        /// </summary>
        private double CalculationPointX(Point current, double deltaX) {
            double deltax;
            XElement contentControlElement = _designerItem.DataContext as XElement;
            Point tls = contentControlElement.GetXElementTopLeft();
            Point scalexy = contentControlElement.GetXElementScaleXY();


            if (scalexy.X > 0) {
                if (current.X < _centerPoint.X) {
                    deltax = 0.0;
                } else if (current.X > _upperPoint.X) {
                    deltax = 1.0;
                } else {
                    deltax = deltaX / _deltaPoint.X;
                }
            } else {
                // Flipped horizontally, so the outer edge is the left side at the top-left X.
                if (current.X > _centerPoint.X) {
                    deltax = 0.0;
                } else if (current.X < tls.X) {
                    deltax = 1.0;
                } else {
                    // A negative scale cancels the negative offset: scale -1 and offset -20 over
                    // 50 give 0.4.
                    deltax = scalexy.X * deltaX / _deltaPoint.X;
                }
            }

            return deltax;
        }

        /// <summary>
        /// Returns 1 at or beyond the top, 0 below center, otherwise a ratio: center 100, top 60,
        /// pointer 80 gives -20/-40 = 0.5.
        /// </summary>
        private double CalculationPointY(Point current, double deltaY) {
            double deltay;
            XElement contentControlElement = _designerItem.DataContext as XElement;
            Point tls = contentControlElement.GetXElementTopLeft();
            Point scalexy = contentControlElement.GetXElementScaleXY();
            Size widthheight = contentControlElement.GetXElementWidthHeight();

            if (scalexy.Y > 0) {
                if (current.Y < _upperPoint.Y) {
                    deltay = 1.0;
                } else if (current.Y > _centerPoint.Y) {
                    deltay = 0.0;
                } else {
                    deltay = deltaY / _deltaPoint.Y;
                }
            } else {
                // Flipped vertically, so the outer edge is the bottom (top plus height).
                if (current.Y > _upperPoint.Y + widthheight.Height) {
                    deltay = 1.0;
                } else if (current.Y < _centerPoint.Y) {
                    deltay = 0.0;
                } else {
                    // Scale -1 and offset 20 over -40 give 0.5.
                    deltay = scalexy.Y * deltaY / _deltaPoint.Y;
                }
            }
            return deltay;
        }
    }
}
