/*
 * Checks that a target bound to an INotifyPropertyChanged source takes the new value when the
 * source raises a change, and keeps its old value when the raised name matches no source property.
 */
using System.ComponentModel;
using GalvaVan.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The view models themselves need PresentationCore or DataPool.xml at run time; the property
    /// binding they share is plain reflection.
    /// </summary>
    public class ViewModelTests
    {
        private class Source : INotifyPropertyChanged
        {
            /// <summary>
            /// Setting Name raises nothing by itself; the test calls Raise by hand, so each change
            /// event fires only where the test asks.
            /// </summary>
            public string Name { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            public void Raise(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private class Target
        {
            public string Title { get; set; }
        }

        [Fact]
        public void BoundTargetTakesTheChangedValueAndSkipsNamesTheSourceLacks()
        {
            var source = new Source { Name = "first" };
            var target = new Target();
            PropertyBindingOperation.SetBinding(target, "Title", new PropertyBinding(source));

            source.Name = "second";
            source.Raise("Name");
            Assert.Equal("second", target.Title);

            source.Name = "third";
            // Name now holds "third", but the raised name matches no Source property, so Title is
            // expected to stay "second".
            source.Raise("NoSuchProperty");
            Assert.Equal("second", target.Title);
        }
    }
}
