/*
 * Applies group-level changes to the design elements a group contains by working on their XML
 * attributes. Resizing reads each child's Bound element, a fractional box inside the group, and
 * pairs it by index with the wrapped children. Each child is then moved, scaled and has its
 * position turned with the group, after which curve and text graphics redo their own geometry.
 * Rotation adds the angle to each selected element and moves it around a common centre. Other
 * helpers collect the distinct groups of the selection, clear decoration outside the current
 * group, and detect groups whose children carry their own rotation.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Xml.Linq;
using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Commands;
using GalvaVan.Graphic;
using DataPool.Graphic;
using DataPool.Common;
using GalvaVan.Thumbs;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using GalvaVan.ViewModel;


namespace GalvaVan.Utilities
{
    public class GroupedGraphicUtility
    {
        /// <summary>
        /// Static, so one list is shared by all callers; GroupGraphicAdd is the only member here
        /// that adds to it.
        /// </summary>
        private static List<Graphic.Graphic> _groupList = new List<Graphic.Graphic>();

        public static void Group( List<XElement> x )
        {

        }

        public static void UnGroup( List<XElement> x )
        {

        }

        public static List<Graphic.Graphic> GroupList
        {
            get { return _groupList; }
        }

        /// <summary>
        /// Must be assigned before GroupGraphicAdd is called; it receives the graphic and its
        /// position with the drawing thumb's offset added.
        /// </summary>
        public static Action<Graphic.Graphic,Point> AddGraphicAction = null;

        public static void GroupGraphicAdd( Graphic.Graphic graphic )
        {        
            _groupList.Add( graphic );

            // The stored top-left is shifted by the thumb's current offset, e.g. (10, 20) plus an
            // offset of (100, 50) gives (110, 70).
            Point p = XElementUtility.GetXElementTopLeft( graphic.DataContext as XElement );
            Point p1 = DrawGraphicThumb.Instance.Offset;

            p.X += p1.X;
            p.Y += p1.Y;
            AddGraphicAction( graphic, p );
        }

        /// <summary>
        /// Returns each distinct group element of the selected elements in order of first
        /// appearance; elements with no group are skipped, so two selected children of one group
        /// yield one entry.
        /// </summary>
        public static List<XElement> GetGroupElemnets()
        {
            List<XElement> g = new List<XElement>();

            foreach( XElement x in MasterDesignViewModel.GetInstance().SelectedDocument ) {
                XElement next = XElementUtility.GetGroupElement( x );
                if( next != null && !g.Contains( next ) ) {
                    g.Add( next );
                }
            }

            return g;
        }

        public static void UnSelectGroupGraphic( XElement xml )
        {
            // Every group except xml loses its decoration, and so does every shape outside the
            // current selection; selected shapes and xml itself are left as they are.
            foreach( XElement x in MasterDesignDataModel.GetInstance().GroupDocument ) {
                if( x != xml ) {
                    XElementUtility.SetXElementIsDecorate( x, false );
                }
            }


            foreach( XElement x in MasterDesignDataModel.GetInstance().ShapesDocument ) {
                if( !MasterDesignViewModel.GetInstance().SelectedDocument.Contains( x ) ) {
                    XElementUtility.SetXElementIsDecorate( x, false );
                }
            }
        }

        /// <summary>
        /// oldSize is the group's size before the change, while xml already holds the new top-left
        /// and size. Children are paired with Bound elements by index, so nothing happens unless
        /// there is at least one Bound and their count equals the number of selected elements.
        /// </summary>
        public static void SetSizeProperty( Point oldOrigin, Size oldSize,  XElement xml)
        {
            MultiGraphicContextBarViewModel vm = new MultiGraphicContextBarViewModel( null );

            Point origin = XElementUtility.GetXElementTopLeft( xml );
            Size newSize = XElementUtility.GetXElementWidthHeight( xml );
            // The centre of the resized group box is the pivot for turning each child's position
            // by the group's rotation.
            Point center = new Point( origin.X + newSize.Width / 2, origin.Y + newSize.Height / 2 );

            double rotate = XElementUtility.GetXElementRotateAngle( xml );
            Point mirror = XElementUtility.GetXElementScaleXY( xml );

            IEnumerable<XElement> bounds = xml.Descendants( "Bound" );

            if( bounds.Count() < 1 || bounds.Count() != MasterDesignViewModel.GetInstance().SelectedDocument.Count() ) {
                return;
            }


            List<XElement> children = XElementUtility.GetGroupWrapedElments( xml );
    
           
            for( int i = 0; i < children.Count; i++ ) {
                XElement item = children[i];

                XElement selectedItem = bounds.ElementAt(i);

                double childRotate = XElementUtility.GetXElementRotateAngle( item );
                // Order matters: the child is first placed from its fractional bound, then scaled,
                // and only then has its position turned about the group centre, so the turn uses
                // the child's new size.
                SetElementOrigin( item, newSize, origin, selectedItem, mirror);
                ResizeElement( oldSize, newSize, item );
                RotateElementPosition( item, rotate, center);
            }
 
            // Curve and text graphics of the selection are refit to the size ratio once every
            // child has been placed.
            UpdateTargets( oldSize, newSize );
        }

        /// <summary>
        /// Bound values are fractions of the group box. With Left 0.2, Right 0.5, a new width of
        /// 200 and an origin x of 100, the child goes to x 140; when the group is mirrored
        /// horizontally (ScaleX not 1), the far edge is used, 1 - 0.5, giving x 200. The vertical
        /// case works the same way, and the group's mirror values are copied to the child as whole
        /// numbers.
        /// </summary>
        private static void SetElementOrigin( XElement x, Size newSize, Point newOrigin, XElement item, Point mirror )
        {
            Rect itemBounds = XElementUtility.GetGroupBound( item );

            double widthRation;
            if( mirror.X == 1 ) {
                widthRation = itemBounds.Left;
            }
            else {
                widthRation = 1 - itemBounds.Right;
            }


            double heightRation;
            if( mirror.Y == 1 ) {
                heightRation = itemBounds.Top;
            }
            else {
                heightRation = 1 - itemBounds.Bottom;
            }

            XElementUtility.SetXElementScaleX( x, ( int )mirror.X );
            XElementUtility.SetXElementScaleY( x, ( int )mirror.Y );


            Point shapeOrigin = new Point( newOrigin.X + newSize.Width * widthRation, newOrigin.Y + newSize.Height * heightRation );

            XElementUtility.SetXElementTopLeft( x, shapeOrigin );
        }

        private static void ResizeElement( Size oldSize, Size newSize, XElement xml )
        {
            Size shapeSize = XElementUtility.GetXElementWidthHeight( xml );


            // Each child keeps its share of the group: a 50-wide child in a group growing from 100
            // to 200 wide becomes 100 wide. oldSize must be nonzero in both dimensions for a
            // finite result.
            double width = shapeSize.Width * newSize.Width / oldSize.Width;
            double height = shapeSize.Height * newSize.Height / oldSize.Height;

            XElementUtility.SetXElementWidthHeight( xml, width, height );
            XElementUtility.UpdateGraphic( xml );
        }

        public static void SetRorateProperty( double rotate, XElement xml )
        {
            // All selected elements turn about the centre of xml's boundary, not each about its
            // own centre.
            Rect bounds = XElementUtility.CalcuateXBoundary(xml);

            Point center = new Point( bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2 );

            foreach( XElement x in MasterDesignViewModel.GetInstance().SelectedDocument ) {
                double itemRotate = XElementUtility.GetXElementRotateAngle( x );

                RotateElement( x, rotate, center );
            }
        }

        //rotate from bounds center
        public static void RotateElement( XElement x, double rotate, Point boundCenter )
        {         
            // The angle is added to the stored RotateAngle with no wrapping, so 350 plus 20 is
            // stored as 370.
            double shapeRotate = XElementUtility.XParserDouble( x, "RotateAngle" );
            shapeRotate += rotate;
            XElementUtility.SetXElementRotateAngle( x, shapeRotate );

            RotateElementPosition( x, rotate, boundCenter );
        }

        /// <summary>
        /// Moves only the position: the shape's centre is turned about boundCenter and the top-left
        /// keeps its offset from that centre, while the shape's own turn is left to RotateAngle.
        /// Example: turning 90 degrees about (0, 0) for a 2x2 shape at (10, 0) moves its centre
        /// (11, 1) to (-1, 11), so the top-left becomes (-2, 10).
        /// </summary>
        public static void RotateElementPosition( XElement x, double rotate, Point boundCenter )
        {
            Size shapeSize = XElementUtility.GetXElementWidthHeight( x );
            Point shapePos = XElementUtility.GetXElementTopLeft( x );

            //pos rotation from center of bound
            Point newPos = ObjectTransform( rotate, boundCenter, shapePos );

            //shape cener from center of bound
            Point shapeCenter = ObjectTransform( rotate, boundCenter, new Point( shapePos.X + shapeSize.Width / 2, shapePos.Y + shapeSize.Height / 2 ) );

            //correct back to shape center
            newPos = ObjectTransform( -rotate, shapeCenter, newPos );

            //save pos
            XElementUtility.SetXElementTopLeft( x, newPos.X, newPos.Y );
        }

        private static Point ObjectTransform( double rotate, Point center, Point target )
        {
            // default(Matrix) is the WPF identity, so the result holds only a rotation of rotate
            // degrees about center.
            Matrix matrix = default( Matrix );
            matrix.RotateAt( rotate, center.X, center.Y );

            return matrix.Transform( target );
        }

        //this function for group curve,text
        private static void UpdateTargets( Size oldSize, Size newSize )
        {
            // Loads the graphic items of each selected element and refits the first one; the
            // method returns at the first element that has no graphic item.
            foreach (XElement xml in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                SelectorUtility.Instance.StayGraphicItems(xml);

                if (SelectorUtility.Instance.GraphicItems.Count < 1)
                {
                    return;
                }

                Graphic.Graphic g = SelectorUtility.Instance.GraphicItems[0];

                if (g is CurveGraphic)
                {
                    ResizeCurve(g, newSize, oldSize);
                }
                else if (g is TextGraphic)
                {
                    // The stored CharWidth and CharHeight are handed to ResizeFitNone together
                    // with the old and new group sizes.
                    Size memCharSize = new Size(XElementUtility.XParserDouble(xml, "CharWidth"), XElementUtility.XParserDouble(xml, "CharHeight"));
                    ResizeTextGraphic(xml, oldSize, memCharSize, newSize, g);
                }

                g.GenerateGraphicRender();
            }
            SelectorUtility.Instance.ClearGraphicItems();
        }

        private static void ResizeCurve( Graphic.Graphic g, Size newSize, Size oldSize )
        {
            CurveGraphic curve = g as CurveGraphic;
            // Scales the path geometry by the group's size ratio, e.g. 1.5 across and 1 down when
            // the group goes from 100x80 to 150x80, about the point (0.5, 0.5) in the geometry's
            // coordinates; the rendered XML and the bounds are then rebuilt from it.
            ScaleTransform s = new ScaleTransform
            {
                CenterX = 0.5,
                CenterY = 0.5,
                ScaleX = newSize.Width / oldSize.Width,
                ScaleY = newSize.Height / oldSize.Height
            };

            curve.targetPath.Data.Transform = s;
            curve.CreateRenderedXElement();
            curve.SetGeometryBounds( false );
        }

        /// <summary>
        /// Here y is the old size and mementoGraphic the new one. Text fitted to a curve is refit
        /// from the old size, then its path figure flag is flipped and its adorner redrawn, and the
        /// graphic item list is cleared in that branch. Other text is resized from the old size,
        /// the stored character size and the new size.
        /// </summary>
        private static void ResizeTextGraphic( XElement x, Size y, Size mementoChar, Size mementoGraphic, Graphic.Graphic g )
        {
            int fitCurveState = XElementUtility.XParserInt( x, "FitCurveState" );
            if( fitCurveState != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE ) {
                TextGraphicUtility.ResizeFitCurve( x, y);
                ( g as TextGraphic ).target.InvalidatePathFigure = !( SelectorUtility.Instance.GraphicItems[0] as TextGraphic ).target.InvalidatePathFigure;
                ( g as TextGraphic ).adorner.InvalidateVisual();
                SelectorUtility.Instance.ClearGraphicItems();
            }
            else {
                TextGraphicUtility.ResizeFitNone( x, y, mementoChar, mementoGraphic );
            }
        }

        /// <summary>
        /// Returns true as soon as any child of any group has a rotation angle not exactly equal to
        /// its group's; an empty list gives false.
        /// </summary>
        public static bool IsExistSpecialyGroup(List<XElement> gList)
        {
            bool flag = false;
            foreach (XElement xml in gList)
            {
                double groupRotate = XElementUtility.GetXElementRotateAngle(xml);

                foreach (XElement element in XElementUtility.GetGroupWrapedElments(xml))
                {
                    double dObjectRotate = XElementUtility.GetXElementRotateAngle(element);
                    if (dObjectRotate != groupRotate)
                    {
                        flag = true;
                        break;
                    }

                }
                if (flag)
                {
                    break;
                }
            }
            return flag;
        }

    }
}
