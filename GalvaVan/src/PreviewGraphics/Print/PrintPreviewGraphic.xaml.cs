/*
 * Curve preview control for printing whose visual part is built from its XAML by
 * InitializeComponent. It adds change notification through SendPropertyChanged, an observable
 * collection of XML elements and an int dependency property.
 */
using System.Xml.Linq;
using System.Xml.XPath;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Collections.ObjectModel;

using System.ComponentModel;

using GalvaVan.ViewModel;

using GalvaVan.Commands;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;



namespace GalvaVan.PreviewGraphics.Print {
	public partial class PrintPreviewCurveGraphic : PrintPreviewGraphic, INotifyPropertyChanged {

		/// <summary>
		/// Replacing this collection through the TestList setter raises no PropertyChanged, so
		/// bindings keep the old instance unless SendPropertyChanged("TestList") is called.
		/// </summary>
		private ObservableCollection<XElement> _testlist = new ObservableCollection<XElement>();

		public event PropertyChangedEventHandler PropertyChanged;

		public ObservableCollection<XElement> TestList {
			get { return _testlist; }
			set { _testlist = value; }
		}


		/// <summary>
		/// Because no metadata is given, the property's default is 0.
		/// </summary>
		public static readonly DependencyProperty HogeProperty = DependencyProperty.Register("hoge", typeof(int), typeof(PrintPreviewCurveGraphic), null);
		public int hoge {
			get { return (int)GetValue(HogeProperty); }
			set { SetValue(HogeProperty, value); }
		}
		/// <summary>
		/// One event is raised per name, so ("A", "B") raises two; with no subscribers nothing
		/// happens.
		/// </summary>
		public void SendPropertyChanged(params string[] propertyNames) {
			if (PropertyChanged != null) {
				foreach (var propertyName in propertyNames) {
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}
		}

		public PrintPreviewCurveGraphic() {
			// This loads the XAML part and has to run before any named template or child element
			// is used.
			this.InitializeComponent();
		}



	}
}
