/*
 * Base page view model whose Title raises a change notification only when the value differs, plus
 * an overridable Activate hook that does nothing by default.
 */
using System.Windows;

namespace GalvaVan.ViewModel
{
	public class BasePageViewModel : TorvaTroDataModel{
		string _title;
		public string Title 
        {
            get
            { 
                return _title; 
            }
            set 
            { 
                if (value != _title) { 
                    _title = value; 
                    SendPropertyChanged( "Title"); 
                }
            }
	    }

		public virtual void Activate(UIElement elem){}
	}
}
