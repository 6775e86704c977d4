/*
 * Provides one shared, fully transparent element and registers a factory under key 0 that clears
 * any overridden mouse cursor and returns that same lazily built element.
 */
namespace GalvaVan.Thumbs {
    using GalvaVan.Dictionary;
    using System;
    using System.Windows;

    public class NonThumb : UIElement {
        static NonThumb instance;

        static NonThumb Instance {
            get {
                if (instance == null) {
                    instance = new NonThumb();
                }
                return instance;
            }
        }

        public NonThumb() {
            this.Opacity = 0;
        }

        public static Func<UIElement> func = () => {
            System.Windows.Input.Mouse.OverrideCursor = null;
            return Instance;
        };
        /// <summary>
        /// Static initializers run in textual order, so func is already assigned when this
        /// registration runs during type initialization.
        /// </summary>
        public static readonly bool registerd = TypeDictionary<UIElement, int>.Instance.Register(0, func);
    }
}
