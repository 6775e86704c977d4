/*
 * Offsets one shape's outline by a distance, inward or outward, and adds the result as a new curve
 * to the master design document. The distance is held in millimetres and shown in inches only when
 * IsInchUnit is set. OffsetExcute extracts the source figures and offsets them through the native
 * adapter, then RegisterOffsetCurves builds and checks the new element. An empty or out-of-bounds
 * result shows a direction-specific warning over the dialog and returns false.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using GraphicProcessorClr;
using GalvaVan.Common;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;


namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    internal class OffsetShapeViewModel : TorvaTroDataModel
    {
        private const string WARNING_MESSAGE = "WarningMessage";
        private const string INNER_FAILURE = "InnerOffsetFailure";
        private const string OUTER_FAILURE = "OuterOffsetFailure";

        protected XElement _xData;
        private bool _isInch;
        private double _offset;
        private static double inchNum = 25.4;
        public enum OffsetDirectionEnum
        {
            Internal,
            Outer
        }
        private OffsetDirectionEnum _enumDirection;

        public PathFigureCollection OffsetCurves;

        public OffsetShapeViewModel(XElement x)
        {
            if (x == null)
                return;
            _xData = x;
        }

        public bool IsInchUnit {
            get {
                return _isInch;
            }
            set {
                _isInch = value;
            }
        }
        
        /// <summary>
        /// Stores millimetres and converts only on access; e.g. with IsInchUnit set, writing 1
        /// stores 25.4 and reading returns 1. Toggling IsInchUnit later keeps the stored length and
        /// changes only how it reads.
        /// </summary>
        public double Offset {
            get {
                return _isInch ? _offset / inchNum : _offset;
            }
            set {
                var calcVal = value;
                if(_isInch)
                    calcVal *= inchNum;
                _offset = calcVal;
            }
        }

        /// <summary>
        /// Starts as Internal, the enum's zero value; raises a change only when the direction
        /// differs.
        /// </summary>
        public OffsetDirectionEnum EnumDirection {get{return _enumDirection;}
            set {
                if ( _enumDirection == value )
                    return;
                _enumDirection = value;
                SendPropertyChanged( "EnumDirection" );
            }
        }
        
        public void SetDirection(bool b) {
            if ( b == true )
                EnumDirection = OffsetDirectionEnum.Internal;
            else
                EnumDirection = OffsetDirectionEnum.Outer;
        }
        
        /// <summary>
        /// Looks up the figure extractor by the element's GraphicTypeName. An inward offset negates
        /// the distance, e.g. 2 becomes -2, before the adapter fills OffsetCurves.
        /// </summary>
        public bool OffsetExcute(Window dlg) {
            //NOTE: P->C Collection of PathGeometory
            PathFigureCollection baseFigures = GraphicEditor._extractionPathFigureDictionary[_xData.Attribute( "GraphicTypeName" ).Value]( _xData );
            double offsetValue = _offset;
            if(EnumDirection == OffsetDirectionEnum.Internal)
                offsetValue *= -1;            
            OffsetCurves = new PathFigureCollection();
            COffsetShapeAdapter offsetAdapter = new COffsetShapeAdapter();
            if (!offsetAdapter.OffsetShape(ref baseFigures, offsetValue, ref OffsetCurves)) {
                // Nothing is left of the shape at this distance; the dialog stays open.
                ShowMessage(dlg);
                return false;
            }
            return RegisterOffsetCurves(dlg);
        }
        
        /// <summary>
        /// A null collection returns false with no message. Otherwise the figures' combined bounds
        /// place the new curve element, which copies the source's Center and IsKeepAspect
        /// attributes and must pass CheckBound before it is added.
        /// </summary>
        public bool RegisterOffsetCurves(Window dlg ) {
            var isOffsetSuccess = false;
            if (OffsetCurves == null ) 
                return isOffsetSuccess;
            if (OffsetCurves.Count <= 0 ) {
                ShowMessage(dlg);
                return isOffsetSuccess;
            }
            PathGeometry gr = new PathGeometry();
            foreach (var fig in OffsetCurves) {
                gr.Figures.Add( fig );
            }
            var rc = gr.Bounds;
            var newGraphicShape = GraphicCurveTool.Instance.CreateXElement(rc, OffsetCurves, double.Parse(_xData.Attribute( "Center" ).Value), bool.Parse(_xData.Attribute( "IsKeepAspect" ).Value));
            if( !CheckBound( newGraphicShape) ){
                ShowMessage(dlg);
                return isOffsetSuccess;
            }
            MasterDesignDataModel.GetInstance().DesignDocument.Add(newGraphicShape);
            return true;
        }
        /// <summary>
        /// Only inward offsets are checked: the new shape's top-left must lie inside the source's
        /// bounding rectangle, edges included. Outward offsets always pass.
        /// </summary>
        private bool CheckBound(XElement xml) {
            var b = true;
            if (EnumDirection == OffsetDirectionEnum.Internal) {
                var xb = XElementUtility.GetXElementBoundRect(_xData);
                var xtemp = XElementUtility.GetXElementTopLeft(xml);
                if ( !xb.Contains(xtemp))
                    b = false;
            }
            return b;
        }

        /// <summary>
        /// Both keys must exist in the warning table, since First throws when nothing matches.
        /// </summary>
        private void ShowMessage(Window dlg) {
            string str = "";
            if (EnumDirection == OffsetDirectionEnum.Internal) {
                str = new StringTableHolder(WARNING_MESSAGE).Where(y => y.Key == INNER_FAILURE).First().Value;
            } else {
                str = new StringTableHolder(WARNING_MESSAGE).Where(y => y.Key == OUTER_FAILURE).First().Value;
            }
            ShowMessageUtility.ShowWarningMessage(str, "", dlg);
        }

    }
}
