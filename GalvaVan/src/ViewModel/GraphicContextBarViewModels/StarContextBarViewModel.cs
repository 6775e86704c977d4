/*
 * Adds a vertex-count setting for star graphics, stored in the element's ConvexVertexCount
 * attribute. SetStarVertex uses IsUpdateVertex to skip input that is not a number or equals the
 * current count, then records the previous document and updates the undo list before applying the
 * change.
 */
using GalvaVan.Utilities;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    class StarContextBarViewModel : ObjectContextBarViewModel
    {
        /// <summary>
        /// Vertex counts offered in the bar, kept ascending so InsertIntItem can add others in
        /// order.
        /// </summary>
        public ObservableCollection<int> _vertexItems = new ObservableCollection<int>() {4, 5, 6,7, 8, 9, 10, 12, 15, 20, 25, 30};
        public StarContextBarViewModel(XElement x)
            : base(x)
        {

        }
     
        public void SetStarVertex(string str)
        {
            if (!IsUpdateVertex(str))
            {
                return;
            }

            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            // The cast truncates, so "6.7" is stored as 6; and because IsUpdateVertex compares the
            // unrounded value, "5.5" on a five-vertex star passes the check and still writes 5.
            var f = new System.Action(() =>
                     {
                         // The count is stored as a whole number ("5.0" as 5), which the star's
                         // drawing and the saved property read.
                         _xData.Attribute("ConvexVertexCount").SetAttribute((int)double.Parse(str));
                     });

            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            _xData.UpdateGraphic(f);
        }

        public string GetStarVertex()
        {
            return _xData.GetAttribute("ConvexVertexCount");
        }

        public bool IsUpdateVertex(string text)
        {

            double d = 0;
            if (!double.TryParse(text, out d))
            {
                return false;
            }

            var c = _xData.XParserDouble("ConvexVertexCount");
            if (c == d)
            {
                return false;
            }

            return true;
        }
    }
}
