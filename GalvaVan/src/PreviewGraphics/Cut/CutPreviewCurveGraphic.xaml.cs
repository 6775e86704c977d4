using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.PlugIn;
using GalvaVan.Utilities;

namespace GalvaVan.PreviewGraphics.Cut {
    /// <summary>
    /// CutPreviewCurveGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class CutPreviewCurveGraphic : CutPreviewGraphic, INotifyPropertyChanged {
        public CutPreviewCurveGraphic() {
            InitializeComponent();
            var obj = DataContext;
        } // end of CutPreviewCurveGraphic

        /// <summary>
        /// Registered under the lower-case name "hoge" while the field is HogeProperty; XAML and
        /// bindings must use the registered name.
        /// </summary>
        public static readonly DependencyProperty HogeProperty = DependencyProperty.Register("hoge", typeof(int), typeof(CutPreviewCurveGraphic));

        public int hoge {
            get { return (int)GetValue(HogeProperty); }
            set { SetValue(HogeProperty, value); }
        }



        #region "PropertyChanged"

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises one PropertyChanged per name passed; with no subscribers or an empty list nothing
        /// is raised.
        /// </summary>
        public void SendPropertyChanged(params string[] propertyNames) {
            if (PropertyChanged != null) {
                foreach (var name in propertyNames) {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                } // end of foreach
            } // end of if
        }
        #endregion

        public ObservableCollection<XElement> TestList {
            get {return _testlist;}
            set {_testlist = value;}
        }
        private ObservableCollection<XElement> _testlist = new ObservableCollection<XElement>();
    } // end of CutPreviewCurveGraphic

    public class CurveTransformConverter : IMultiValueConverter {

        /// <summary>
        /// Returns null when either value is unset or renders as an empty string, so an unset binding yields no
        /// transform; a null entry throws at ToString before the check.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue) { return null; }
            if (values[0].ToString().Length < 1 || values[1].ToString().Length < 1) { return null; }
            double angle = System.Convert.ToDouble(values[0]);
            double skew = System.Convert.ToDouble(values[1]);

            // Rotation goes in first and skew second; the group applies children in order, so the
            // skew acts on already-rotated coordinates.
            RotateTransform rotate = new RotateTransform(angle);
            // Skew is along X only; the Y skew angle stays zero.
            SkewTransform skewtrans = new SkewTransform(skew, 0);
            return TransformUtility.AddTransformGroup(new Transform[] { rotate, skewtrans });
        } // end of Convert

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        }
    } // end of CurveTransformConverter
}
