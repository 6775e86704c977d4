using System;
using System.Xml.Linq;
using GalvaVan.Utilities;
using System.Collections.ObjectModel;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    class PolygonContextBarViewModel : ObjectContextBarViewModel
    {
        public PolygonContextBarViewModel(XElement x) : base(x) { }
        

        /// <summary>
        /// Corner counts offered in the bar; 9 and 11 are not in the list.
        /// </summary>
        public ObservableCollection<int> _cornerItems = new ObservableCollection<int>
        {
            3,4,5,6,7,8,10,12
        };

        /// <summary>
        /// Any text that parses as a double and differs from the stored value passes, so "4.5"
        /// does; the count is stored as a whole number, which the drawing and the saved property
        /// read.
        /// </summary>
        public void SetPolygonVertex(string str)
        {
            if (!IsUpdateVertex(str))
            {
                return;
            }
            // The previous document is captured before the undo list transitions and before the
            // memento runs, so undo restores the old vertex count.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            Action memento = () =>
                {
                    XElementUtility.SetAttribute(_xData.Attribute("VertexCount"), (int)double.Parse(str)); 
                }; 
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            XElementUtility.UpdateGraphic(_xData, memento);
        }

        public string GetPolygonVertex()
        {
            return XElementUtility.GetAttribute(_xData, "VertexCount");
        }

        public bool IsUpdateVertex(string text)
        {
            double d1 = 0;
            if (!double.TryParse(text, out d1))
            {
                return false;
            }
            // Exact double compare against the stored count; "6" and "6.0" both equal 6 and are
            // skipped.
            if (XElementUtility.XParserDouble(_xData, "VertexCount") == d1)
            {
                return false;
            }
            return true;
        }
    }
}
