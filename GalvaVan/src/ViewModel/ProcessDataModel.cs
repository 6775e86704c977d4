/*
 * Serves as the abstract base for processing view models. It exposes the shared ShapesDocument of
 * the MasterDesignDataModel singleton and requires a template-selector number, a pen thickness
 * scale and a cut contour colour. OutputRawDataModel fixes the selector at 1, stores the scale
 * given to its constructor, and reads its colour from the CustomColorInfoHolder entry named
 * CutContour.
 */
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Media;
using GalvaVan.Common;
using GalvaVan.ViewModel.Interface;

namespace GalvaVan.ViewModel
{
    public abstract class ProcessDataModel : IDataTemplateSelectorType, IPenThicknessScale, ICutContourColor
    {
        public ObservableCollection<XElement> ShapesDocument { get { return MasterDesignDataModel.GetInstance().ShapesDocument; } }

        public abstract int DataTemplateSelectorType { get; }

        public abstract double PenThicknessScale { get; set; }

        public abstract Color CutContourColor { get; set; }
    }

    public class OutputRawDataModel : ProcessDataModel
    {
        public OutputRawDataModel(double penThicknessScale)
        {
            this.PenThicknessScale = penThicknessScale;
        }
        public override int DataTemplateSelectorType
        {
            get { return 1; }
        }

        public override double PenThicknessScale { get; set; }

        public override Color CutContourColor
        {
            // First throws if no entry is named CutContour, and the setter ignores assigned
            // values, so the colour always comes from that entry.
            get { return CustomColorInfoHolder.Instance.Where(y =>  y.Name == "CutContour").First().OutputColor; }
            set
            {}
        }
    }
}
