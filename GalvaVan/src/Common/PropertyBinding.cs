using System.ComponentModel;

namespace GalvaVan.Common
{
    /// <summary>
    /// Passes on each property change of its source as UpdateTarget (see PropertyBindingOperation).
    /// </summary>
    public class PropertyBinding
    {
        public PropertyBinding(INotifyPropertyChanged source)
        {
            source.PropertyChanged += (sender, e) =>
            {
                var handler = UpdateTarget;
                if (handler != null) handler(sender, e);
            };
        }

        public event PropertyChangedEventHandler UpdateTarget;
    }
}
