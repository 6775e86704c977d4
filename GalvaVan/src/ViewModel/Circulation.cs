/*
 * Holds one placed copy of the shape document for a bindable view: a shared XElement collection,
 * plus the scale, position, item size and ink mode used to draw that copy. ProcessWindowViewModel
 * creates one for each placement and pushes scale changes into them. Each numeric setter raises
 * PropertyChanged under the property's own name, but ShapesDocument does not, so a binding made
 * before it is replaced keeps showing the old collection. The two interface members return
 * constants, so every copy reports data template selector type 2 and a pen thickness scale of 1.0.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Linq;
using GalvaVan.ViewModel.Interface;

namespace GalvaVan.ViewModel
{
    public class Circulation : INotifyPropertyChanged, IDataTemplateSelectorType, IPenThicknessScale
    {
        #region Circulationの構成要素

        /// <summary>
        /// Starts as an empty collection, so bindings see null only if null is assigned.
        /// </summary>
        private ObservableCollection<XElement> _shapesDocument = new ObservableCollection<XElement>();

        public ObservableCollection<XElement> ShapesDocument
        {
            get
            {
                return _shapesDocument;
            }
            set
            {
                _shapesDocument = value;
            }
        }

        #endregion

        #region XAML部品がソースとする値

        private double _scaleX;
        public double ScaleX
        {
            get
            {
                return _scaleX;
            }
            set
            {
                _scaleX = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("ScaleX"));
            }
        }

        private double _scaleY;
        public double ScaleY
        {
            get
            {
                return _scaleY;
            }
            set
            {
                _scaleY = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("ScaleY"));
            }
        }

        private double _top;
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("Top"));
            }
        }

        private double _left;
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("Left"));
            }
        }

        private double _itemWidth;
        public double ItemWidth
        {
            get
            {
                return _itemWidth;
            }
            set
            {
                _itemWidth = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("ItemWidth"));
            }
        }

        private double _itemHeight;
        public double ItemHeight
        {
            get
            {
                return _itemHeight;
            }
            set
            {
                _itemHeight = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("ItemHeight"));
            }
        }

        #endregion

        #region INotifyPropertyChangedメンバ

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removing itself between the null
        /// check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            var propChange = PropertyChanged;
            if (propChange != null)
                propChange(this, e);
        }
        #endregion

        #region IDataTemplateSelectorType Members
        public int DataTemplateSelectorType
        {
            get { return 2; }
        }
        #endregion

        #region IPenThicknessScale Members
        public double PenThicknessScale
        {
            get { return 1.0; }
        }
        #endregion

        #region inkMode
        /// <summary>
        /// ProcessWindowViewModel sets this from the parsed key of its process view model's ink
        /// mode.
        /// </summary>
        private int _inkModeID;
        public int InkModeID { 
            get 
            { 
                return _inkModeID; 
            }
            set
            {
                _inkModeID = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("InkModeID"));
            }
        }

        #endregion
    }
}
