/*
 * Base for view models that raise PropertyChanged by name and that wire buttons and keys to
 * commands found through an IFindCommand. Deriving from DependencyObject lets subclasses declare
 * dependency properties as well.
 */
using GalvaVan.Commands;
using GalvaVan.PrimitiveControls;
using System.ComponentModel;
using System.Windows;

namespace GalvaVan.ViewModel
{
    public abstract class TorvaTroDataModel : DependencyObject,  INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged += value;
            }

            remove
            {
                propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises one event per name, in the order given; with no subscriber nothing is sent.
        /// </summary>
        public void SendPropertyChanged(params string[] propertyNames)
        {
            if (this.propertyChanged != null)
            {
            
                foreach (string propertyName in propertyNames)
                {
                    this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// Each element is cast to ButtonCore and bound to the one command found for its
        /// CommandKey.
        /// </summary>
        public void InitializeButtonCommandBinding(IFindCommand instance, params UIElement[] buttons) 
        {
           foreach(var button in buttons)
           {
                var b = button as ButtonCore;
                CommnadBinder.SetButtonBinding(b, new ExecutorCommand[]
                {
                    instance.FindCommand(b.CommandKey)
                });
            }
        }

        /// <summary>
        /// Finds a command for every key, in order, and binds them all to dependencyObject in a
        /// single SetKeyBinding call.
        /// </summary>
        public void InitializeKeyBoardBinding(DependencyObject dependencyObject,IFindCommand instance, params string[] keys) 
        {
            var executors = new System.Collections.Generic.List<ExecutorCommand>();
            foreach (var key in keys) 
            {
                executors.Add(instance.FindCommand(key));
            }

            CommnadBinder.SetKeyBinding(dependencyObject, executors);
        }
    }
}
