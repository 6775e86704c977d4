/*
 * Code-behind for a CutOutputGraphic control that also implements INotifyPropertyChanged. It
 * raises one change event per name passed to SendPropertyChanged, registers an int dependency
 * property named hoge, and exposes a TestList collection of XElement.
 */
using System.Windows;
using System.Windows.Controls;

using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Collections.ObjectModel;
using System.ComponentModel;

using GalvaVan.Utilities;

namespace GalvaVan.OutputGraphics.Cut
{
    /// <summary>
    /// CutOutputCurveGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class CutOutputCurveGraphic : CutOutputGraphic, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知プロパティ
        /// </summary>
        /// <param name="propertyNames"></param>
        public void SendPropertyChanged(params string[] propertyNames)
        {
            //nullでなければ
            if (PropertyChanged != null)
            {
                // One PropertyChanged event is raised per name, in the order given; with no
                // subscribers, nothing is raised.
                foreach (var name in propertyNames)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
        }
        #endregion

        #region DP Test
        /// <summary>
        /// The property reads and writes through HogeProperty. Because it is registered with null
        /// metadata, its default is 0.
        /// </summary>
        public int hoge
        {
            get { return (int)GetValue(HogeProperty); }
            set { SetValue(HogeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for hoge.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HogeProperty =
            DependencyProperty.Register("hoge", typeof(int), typeof(CutOutputCurveGraphic), null);
        #endregion

        /// <summary>
        /// The collection starts empty, so TestList is not null unless the setter is given null.
        /// </summary>
        private ObservableCollection<XElement> _testlist = new ObservableCollection<XElement>();
        public ObservableCollection<XElement> TestList { get { return _testlist; } set { _testlist = value; } }

        public CutOutputCurveGraphic()
            : base()
        {
            InitializeComponent();
        }
    }
}
