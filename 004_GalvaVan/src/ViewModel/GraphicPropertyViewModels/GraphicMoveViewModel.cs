using System.Xml.Serialization;
using System.Windows;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    /// <summary>
    /// Holds a graphic position; both coordinates start at 0.
    /// </summary>
    public class GraphicMoveViewModel
    {
        private double _posX;
        private double _posY;

        public double PositionX
        {
            get
            {
                return _posX;
            }
            set
            {
                _posX = value;
            }
        }

        public double PositionY
        {
            get
            {
                return _posY;
            }
            set
            {
                _posY = value;
            }
        }

        public GraphicMoveViewModel()
        {
            _posX = 0.0;
            _posY = 0.0;


        }


    }


}
