/*
 * Edits the line settings of rectangles, ellipses, curves and groups. InitializedContextBar picks
 * the element the bar edits, which is the group when the element is a group or belongs to one, and
 * puts an ObjectContextBarViewModel built from it into DataContext. SetLineInfo then fills the
 * width and type boxes from the selected document, while text typed into the width box is
 * forwarded to the base class handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Graphic;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using System.Xml.Linq;
using GalvaVan.GraphicDesignContextBar.CustomComboBox;

namespace GalvaVan.GraphicDesignContextBar
{
    public partial class ObjectContextBar : GraphicContextBar
    {
        public ObjectContextBar()
        {
            InitializeComponent();
            cb_linewidth.TextEdited += cb_LineWidth_TextEdited;
        }

        public override void InitializedContextBar(XElement x)
        {
            XElement gElem;
            // A Group edits itself; any other element edits its enclosing group, if
            // GetGroupElement finds one.
            if (x.Name.LocalName == "Group")
            {
                gElem = x;
            }
            else
            {
                gElem = XElementUtility.GetGroupElement(x);
            }

            // An element of another type outside any group shows an error and clears the selected
            // context bars.
            if (x.Name.LocalName != "RectangleGraphic" &&
                x.Name.LocalName != "EllipseGraphic" &&
                x.Name.LocalName != "CurveGraphic" &&
                gElem == null)
            {
                MessageBox.Show("ObjectContextBar::InitializedContextBar() Error!");
                MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return;
            }

            ObjectContextBarViewModel vm;

            //Group化済みなら、グループによって線情報が変わる
            if (gElem != null)
            {
                vm = new ObjectContextBarViewModel(gElem);
                // Offset is disabled whenever a group is edited.
                bt_objedit_offset.IsEnabled = false; 
            }
            else
            {
                vm = new ObjectContextBarViewModel(x);
            }
            DataContext = vm;
            // SetLineInfo reads the view model, so DataContext has to be set first.
            SetLineInfo(gElem);

            var name = XElementUtility.GetXGraphicTypeName(x);
            // The convert button is hidden for a CurveGraphic.
            if (name == "CurveGraphic")
            {
                bt_objedit_convert_polyline.Visibility = Visibility.Hidden;
            }
        }

        private void cb_LineWidth_TextEdited(string text)
        {
            LineWidth_TextEdited(cb_linewidth, text);
        }

        private void SetLineInfo(XElement gElem)
        {
            // The reference is the first selected element that is not an ImageGraphic, or else the
            // first selected element.
            XElement element = null;
            foreach (var xme in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                if (xme.Name.LocalName != "ImageGraphic")
                {
                    element = xme;
                    break;
                }
            }
            if (element == null)
            {
                element = MasterDesignViewModel.GetInstance().SelectedDocument[0];
            }

            var isSame = true;
            var isSame2 = true;
            // Values are compared across the whole selection only for groups; for a single element
            // both flags stay true. Example: a group with widths 1 and 2 leaves the width box
            // empty.
            if (gElem != null)
            {
                var linewidth = XElementUtility.XParserDouble(element, "EdgeWidth");
                var linetype = XElementUtility.GetAttribute(element, "EdgeLineType");

                foreach (var xme in MasterDesignViewModel.GetInstance().SelectedDocument)
                {
                    var _linewidth = XElementUtility.XParserDouble(xme, "EdgeWidth");
                    if (_linewidth != linewidth)
                    {
                        isSame = false;
                    }

                    var _linetype = XElementUtility.GetAttribute(xme, "EdgeLineType");
                    if (_linetype != linetype)
                    {
                        isSame2 = false;
                    }
                }
            }

            // A shared width, e.g. 1.5, is shown as "1.5 pt" and added to the item list; an
            // ImageGraphic reference leaves both boxes empty.
            if (isSame && element.Name.LocalName != "ImageGraphic")
            {
                double lw = XElementUtility.XParserDouble(element, "EdgeWidth");
                var value = lw.ToString() + " pt";
                cb_linewidth.SelectedValue = value;
                (DataContext as ObjectContextBarViewModel).InsertLineThickItem(lw.ToString());
            }
            else
            {
                cb_linewidth.SelectedValue = "";
            }
            // The box lists the view model's width items.
            cb_linewidth.DataContext = (DataContext as ObjectContextBarViewModel)._lineThickItems;

            if (isSame2 && element.Name.LocalName != "ImageGraphic")
            {
                var lt = element.Attribute("EdgeLineType").Value;
                // The stored EdgeLineType text is turned into an index by the view model.
                cb_linetype.SelectedIndex = (DataContext as ObjectContextBarViewModel).GetLineTypeIndex(lt);
            }
            else
            {
                cb_linetype.SelectedValue = "";
            }
        }
    }
}
