/*
 * Holds the graphic toolbar's fill and edge state and keeps it in step with the selected design
 * elements and the application's default drawing settings. The backing fields of FillType,
 * FillBrush, EdgeType and EdgeColor are static, so every instance shares them. Setting FillBrush
 * or EdgeColor also saves the first selected element's fill or the toolbar's edge color as the
 * default. UpdateGraphicStates loads the toolbar from the selected vector graphics, or applies the
 * defaults when there are none. The adorner methods switch curve and text decorations and choose
 * the context bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;
using DataPool;
using DataPool.Project;
using GalvaVan.Graphic;
using DataPool.Common;
using GalvaVan.Adorners;
using GalvaVan.Utilities;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Dictionary;

namespace GalvaVan.ViewModel
{
    public class GraphicToolbarViewModel : TorvaTroDataModel
    {
        /// <summary>
        /// Static, so a new instance's constructor resets the value for all instances.
        /// </summary>
        private static FillTypeEnum _fillType = FillTypeEnum.Solid;

        /// <summary>
        /// Solid and Gradation match the integers 1 and 2 used by the converters below. Unknown
        /// means the selected shapes disagree.
        /// </summary>
        public enum FillTypeEnum
        {
            Solid,
            Gradation,
            None,
            Unknown,
        };
        
        public FillTypeEnum FillType
        {
            get
            {
                return _fillType;
            }
            set
            {
                _fillType = value;
                SendPropertyChanged("FillType");
            }
        }

        private static Brush _fillBrush = Brushes.White;

        public Brush FillBrush
        {
            get
            {
                return _fillBrush;
            }
            set
            {
                _fillBrush = value;
                SendPropertyChanged("FillBrush");
                // Runs after the notification; it saves a default only while something is
                // selected.
                SetDefaultFillColor();
            }
        }

        public enum EdgeTypeEnum
        {
            Stroke,
            None,
            Unknown
        }

        private static EdgeTypeEnum _edgeType = EdgeTypeEnum.Stroke;
        public EdgeTypeEnum EdgeType
        {
            get
            {
                return _edgeType;
            }
            set
            {
                _edgeType = value;
                SendPropertyChanged("EdgeType");
            }
        }

        private static Color _edgeColor = Colors.Black;
        public Color EdgeColor
        {
            get
            {
                return _edgeColor;
            }
            set
            {
                _edgeColor = value;
                SendPropertyChanged("EdgeColor");
                // Runs after the notification and saves the edge color as the default unless
                // EdgeType is Unknown or nothing is selected.
                SetDefaultEdgeColor();
            }
        }
 
        public bool IsSpotEdgeColor
        {
            get;
            set;
        }

        public string SpotEdgeColorName
        {
            get;
            set;
        }

        /// <summary>
        /// Zero-based, as set by SetSpotColorInfo, which is one less than the value stored in a
        /// SolidColor.
        /// </summary>
        public int SpotEdgeColorType
        {
            get;
            set;
        }

        public DesignToolUtility.DesignToolEnum EnumTool
        {
            get
            {
                return DesignToolUtility.CurrnetState();
            }
            set
            {
                // The view is refreshed only when SetState reports true.
                if (DesignToolUtility.SetState(value)) DesignToolUtility.UpdateDesignToolView();
            }
        }

        /// <summary>
        /// The setters run here, so FillBrush and EdgeColor may already write defaults taken from
        /// the current selection.
        /// </summary>
        public GraphicToolbarViewModel()
        {
            FillType = FillTypeEnum.Solid;
            FillBrush = Brushes.White;
            EdgeType = EdgeTypeEnum.Stroke;
            EdgeColor = Colors.Black;
            IsSpotEdgeColor = true;
            SpotEdgeColorName = "";
            SpotEdgeColorType = 0;
        }

        public void InitializedSelect()
        {
            EnumTool = DesignToolUtility.DesignToolEnum.Selection;
            DesignToolUtility.UpdateGraphicToolbar();
        }

        /// <summary>
        /// Acts on the first selected element only, and only if it is a curve; its edit decoration
        /// is turned off before the resize decoration is turned on.
        /// </summary>
        public void ShowCurveResizeAdorner()
        {
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count == 0) return;

            var element = MasterDesignViewModel.GetInstance().SelectedDocument.First();
            if (XElementUtility.GetXGraphicTypeName(element) != "CurveGraphic") return;

            XElementUtility.SetXElementIsEditDecorate(element, false);
            XElementUtility.SetXElementIsDecorate(element, true);

            MasterDesignViewModel.GetInstance().SelectContextBar(element);
        }

        /// <summary>
        /// Removes both decorations from every selected element, then keeps only the last selected
        /// curve, puts it in edit mode and shows the anchor point bar. With no curve selected, the
        /// selection is cleared.
        /// </summary>
        public void ShowCurveEditAdorner()
        {
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count == 0) return;

            foreach (var element in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                XElementUtility.SetXElementIsDecorate(element, false);
                XElementUtility.SetXElementIsEditDecorate(element, false);
            }

            var items = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => x.Name.LocalName == "CurveGraphic");
            if (items.Count() < 1)
            {
                MasterDesignViewModel.GetInstance().ClearSelectedDocument();
                return;
            }

            var element_ = items.Last();
            XElementUtility.SetXElementIsDecorate(element_, false);
            XElementUtility.SetXElementIsEditDecorate(element_, true);

            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
            MasterDesignViewModel.GetInstance().AddSelectedDocument(element_);
            MasterDesignViewModel.GetInstance().SelectContextBar("AnchorPoints");
        }

        /// <summary>
        /// Commits any in-place text edit of the single selected text, restores its resize
        /// decoration, records the edit for undo when a snapshot exists, and shows the text context
        /// bar.
        /// </summary>
        public void ShowTextResizeAdorner()
        {
            // A text among several selected shapes keeps the bar of the selection.
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count != 1) return;

            var element = MasterDesignViewModel.GetInstance().SelectedDocument.First();
            if (XElementUtility.GetXGraphicTypeName(element) != "TextGraphic") return;

            SelectorUtility.Instance.StayGraphicItems(element);
            XElementUtility.SetXElementIsDecorate(element, true);

            // Without a graphic item for the element, the method ends here with the element left
            // decorated and no context bar change.
            if (SelectorUtility.Instance.GraphicItems.Count < 1) return;
            var t = SelectorUtility.Instance.GraphicItems[0] as TextGraphic;

            if (t != null && t.adorner != null && t.adorner is TextEditAdorner)
            {
                (t.adorner as TextEditAdorner)._textBox_LostFocus(null, null);
                // Calling the lost-focus handler directly commits the text box contents. The text
                // graphic then becomes the only selected item.
                SelectorUtility.Instance.SelectedItems.Clear();
                SelectorUtility.Instance.AddSelectedItem(t);
            }

            SelectorUtility.Instance.ClearGraphicItems();
            
            // The flag was already set true above, so switching it off first makes the next set a
            // real change.
            XElementUtility.SetXElementIsDecorate(element, false);
            XElementUtility.SetXElementIsDecorate(element, true);

            // Runs after the edit is committed, so the undo list takes in the finished text
            // change; only an edit that took a snapshot when it began (TextGraphic.EditMode) has
            // one to push; a new text got its undo point when it was placed.
            if (MasterDesignDataModel.GetInstance().HasPreviousDocument)
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

            MasterDesignViewModel.GetInstance().SelectContextBar("TextGraphic");
            // Moves keyboard focus to the first control of the text context bar.
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar[0].Focus();
        }

        public void SetFillType(int type)
        {
            FillType = ConvertFromIntToFillType(type);
        }

        /// <summary>
        /// 1 maps to Solid and 2 to Gradation; 0 and any other value, such as 3, give None.
        /// </summary>
        private FillTypeEnum ConvertFromIntToFillType(int fillType)
        {
            FillTypeEnum convert = FillTypeEnum.None;
            if (fillType == 1)
            {
                convert = FillTypeEnum.Solid;
            }
            else if (fillType == 2)
            {
                convert = FillTypeEnum.Gradation;
            }
            return convert;
        }

        /// <summary>
        /// None and Unknown both give 0, so an Unknown fill becomes None after a round trip.
        /// </summary>
        private int ConvertFromFillTypeToInt(FillTypeEnum fillType)
        {
            int convert = 0;
            if (fillType == FillTypeEnum.Solid)
            {
                convert = 1;
            }else if(fillType == FillTypeEnum.Gradation)
            {
                convert = 2;
            }
            return convert;
        }

        private Brush GenerateFillBrush(XElement x)
        {
            var type = XElementUtility.GetXElementFillType(x);
            var solidfillcolor = x.Element("SolidFillColors");
            var gradation = x.Element("Gradations");
            // Both child elements must exist; otherwise the result is null, and
            // UpdateGraphicStates sets FillBrush to null.
            if (solidfillcolor == null || gradation == null) return null;

            return VariousBrushesDictionary.Instance.GetFillBrush(type, solidfillcolor, gradation);
        }

        private Brush GenerateSolidBrush(SolidColor solid)
        {
            Brush brush = null;
            var type = solid.SpotColorType;
            var name = solid.SpotColorName;
            // A spot color needs a nonzero type and a non-empty name. The stored type is one-based
            // and is lowered before MakeImageBrush, so type 3 passes 2.
            if (type != 0 && name != "")
            {
                type--;
                brush = VariousBrushesDictionary.Instance.MakeImageBrush(type, name);
            }
            else
            {
                brush = new SolidColorBrush(solid.Color);
            }
            return brush;
        }

        /// <summary>
        /// A linear gradient runs from StartPoint to EndPoint. A radial one uses StartPoint as its
        /// center, EndPoint's X and Y as its radii and Highlight as its origin.
        /// </summary>
        internal static Brush GenerateGradationBrush(Gradation gradation)
        {
            GradientBrush brush = null;
            if (gradation.IsLinear)
            {
                brush = new LinearGradientBrush()
                {
                    StartPoint = gradation.StartPoint,
                    EndPoint = gradation.EndPoint,
                };
            }
            else
            {
                brush = new RadialGradientBrush()
                {
                    Center = gradation.StartPoint,
                    RadiusX = gradation.EndPoint.X,
                    RadiusY = gradation.EndPoint.Y,
                    GradientOrigin = gradation.Highlight,
                };
            }

            foreach (var stop in gradation.ColorStops)
            {
                // Stops are added in list order with their own offsets.
                brush.GradientStops.Add(new GradientStop(stop.Color, stop.Offset));
            }

            return brush;
        }

        public void UpdateGraphicStates()
        {
            // Only vector graphics count; other selected elements are ignored here.
            var selection = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x));
            var selections = new List<XElement>(selection);
            if (selections.Count <= 0)
            {
                SetDefalutSetting();
                return;
            }
            
            // The first vector graphic supplies every value shown.
            var head = selections.First();
            var edge = XElementUtility.GetXElementEdgeColor(head);
            var solid = XElementUtility.GetXElementSolidFillColor(head);
            var gradation = XElementUtility.GetXElementGradation(head);
            var isedge = XElementUtility.GetXElementIsEdge(head);
            var fill = XElementUtility.GetXElementFillType(head);

            EdgeTypeEnum edgetype = (isedge) ? EdgeTypeEnum.Stroke : EdgeTypeEnum.None;
            FillTypeEnum filltype = ConvertFromIntToFillType(fill);

            if (selections.Count > 1)
            {
                // Any shape that differs from the first in edge flag or edge color makes the edge
                // Unknown.
                var edgetypes = selections.Where(x => XElementUtility.GetXElementIsEdge(x) != isedge || !XElementUtility.GetXElementEdgeColor(x).IsEqual(edge));
                if (edgetypes.Count() > 0) edgetype = EdgeTypeEnum.Unknown;
                // All three fill values are compared whatever the fill type. For example, two
                // solid red shapes with different stored gradations still give Unknown.
                var filltypes = selections.Where(x => XElementUtility.GetXElementFillType(x) != fill ||
                    !XElementUtility.GetXElementSolidFillColor(x).IsEqual(solid) ||
                    !XElementUtility.GetXElementGradation(x).IsEqual(gradation));
                if (filltypes.Count() > 0) filltype = FillTypeEnum.Unknown;
            }


            // Each type is set before its color or brush because the EdgeColor and FillBrush
            // setters decide what to save by reading EdgeType and FillType. The spot info is set
            // before EdgeColor so the saved edge color carries the first shape's spot values.
            EdgeType = edgetype;
            SetSpotColorInfo(edge);
            EdgeColor = edge.Color;

            FillType = filltype;
            FillBrush = GenerateFillBrush(head);
        }

        /// <summary>
        /// Commits any pending text edit first, writes the attribute to every selected element
        /// (vector or not), then reloads the toolbar from the selection.
        /// </summary>
        public void UpdatePaintFillProperty(int type)
        {
            ShowTextResizeAdorner();
            foreach (var element in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                XElementUtility.SetAttribute(element, "FillType", type);
            }
            UpdateGraphicStates();
        }

        public void UpdateLineFillProperty(bool type)
        {
            ShowTextResizeAdorner();
            foreach (var element in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                XElementUtility.SetAttribute(element, "IsEdge", type);
            }
            UpdateGraphicStates();
        }

        /// <summary>
        /// Used when no vector graphic is selected: the toolbar's own state is saved as the
        /// default. An Unknown fill falls back to Solid, a None fill leaves FillBrush unchanged,
        /// and the fill type is stored as its integer (None as 0).
        /// </summary>
        private void SetDefalutSetting()
        {
            bool edgetype = false;
            if (EdgeType == GraphicToolbarViewModel.EdgeTypeEnum.Stroke)
            {
                edgetype = true;
            }
            DataPool.DataPool.Instance.AppSetting.DefaultLineEdge = edgetype;
            SetSpotColorInfo(DataPool.DataPool.Instance.AppSetting.GetDefaultLineColor());
            if (edgetype)
            {
                // With no stroke, EdgeColor keeps its last value, but the spot info above is still
                // taken from the default.
                EdgeColor = DataPool.DataPool.Instance.AppSetting.GetDefaultLineColor().Color;
            }

            if (FillType == GraphicToolbarViewModel.FillTypeEnum.Unknown)
            {
                FillType = GraphicToolbarViewModel.FillTypeEnum.Solid;
            }

            if (FillType == FillTypeEnum.Gradation)
            {
                FillBrush = GenerateGradationBrush(DataPool.DataPool.Instance.AppSetting.GetDefaultGradation());
            }
            else if (FillType == FillTypeEnum.Solid)
            {
                FillBrush = GenerateSolidBrush(DataPool.DataPool.Instance.AppSetting.GetDefaultSolidFillColor());
            }
            DataPool.DataPool.Instance.AppSetting.DefaultFillType = ConvertFromFillTypeToInt(FillType);
        }

        private void SetSpotColorInfo(SolidColor solid)
        {
            bool isspot = false;
            int spottype = 0;
            string spotname = "";
            // For a spot color such as type 2, IsSpotEdgeColor becomes true and SpotEdgeColorType
            // becomes 1. Otherwise the fields are reset to false, 0 and an empty name.
            if (solid.SpotColorType != 0 && solid.SpotColorName != "")
            {
                isspot = true;
                spotname = solid.SpotColorName;
                spottype = solid.SpotColorType;
                spottype--;
            }
            IsSpotEdgeColor = isspot;
            SpotEdgeColorType = spottype;
            SpotEdgeColorName = spotname;
            // The auto-properties raise no notifications of their own, so the change is announced
            // here.
            SendPropertyChanged("IsSpotEdgeColor");
            SendPropertyChanged("SpotEdgeColorType");
            SendPropertyChanged("SpotEdgeColorName");
        }

        public void ImportImage()
        {
            var fileDialog = FileImportUtility.OpenImageImportDialog();

            // A cancelled dialog leaves the selection and undo state untouched.
            if (fileDialog.ShowDialog(MainWindowViewModel.GetInstance().MainWindow) == false) return;

            // The selection is emptied and DeterminateUndoRedoList is called before the image is
            // imported.
            SelectorUtility.GetInstance().UnSelectedAllItems();
            SelectorUtility.GetInstance().ClearMasterDesignSelectedDocument();
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            FileImportUtility.ImageImpoter(fileDialog.FileName, fileDialog.FilterIndex);
        }

        /// <summary>
        /// Changes only the stored default; the toolbar state is left as it is.
        /// </summary>
        public void SetDefaultFillType(int type)
        {
            DataPool.DataPool.Instance.AppSetting.DefaultFillType = type;
        }

        public void SetDefaultLineEdge(bool type)
        {
            DataPool.DataPool.Instance.AppSetting.DefaultLineEdge = type;
        }

        /// <summary>
        /// Takes the first selected element. A Solid fill saves its solid color, and a Gradation
        /// fill saves its gradation or, if it has none, saves the current default again. None and
        /// Unknown save nothing.
        /// </summary>
        private void SetDefaultFillColor()
        {
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count > 0)
            {
                var x = MasterDesignViewModel.GetInstance().SelectedDocument.First();
                if (FillType == FillTypeEnum.Solid)
                {
                    var color = XElementUtility.GetXElementSolidFillColor(x);
                    DataPool.DataPool.Instance.AppSetting.SetDefaultSolidFillColor(color);
                }
                else if (FillType == FillTypeEnum.Gradation)
                {
                    var gradation = XElementUtility.GetXElementGradation(x);
                    if (gradation == null)
                    {
                        gradation = DataPool.DataPool.Instance.AppSetting.GetDefaultGradation();
                    }
                    DataPool.DataPool.Instance.AppSetting.SetDefaultGradation(gradation);
                }
            }
        }

        private void SetDefaultEdgeColor()
        {
            if (EdgeType != EdgeTypeEnum.Unknown)
            {
                if (MasterDesignViewModel.GetInstance().SelectedDocument.Count > 0)
                {
                    // Spot type is saved in the one-based form SetSpotColorInfo reads.
                    SolidColor color = new SolidColor(EdgeColor, IsSpotEdgeColor ? SpotEdgeColorType + 1 : 0, SpotEdgeColorName);
                    // For example, an edge stored with spot type 3 is shown as 2 by
                    // SetSpotColorInfo and is saved here as 3 again.
                    DataPool.DataPool.Instance.AppSetting.SetDefaultLineColor(color);
                }
            }
        }
    }
}
