/*
 * Static helpers that wire ExecutorCommand objects onto a WPF element as command bindings, key
 * bindings or a button command. Each helper throws on a null target and returns silently on a null
 * list. Each ends with CommandManager.InvalidateRequerySuggested so WPF re-queries CanExecute. The
 * first two helpers clear existing bindings before adding; the button helper only adds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GalvaVan.Commands
{
    /// <summary>
    /// RoutedCommandを拡張したバインドが有効化するになるクラス
    /// </summary>
    public class CommnadBinder
    {
        /// <summary>
        /// RoutedCommandを拡張したバインド
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="commands"></param>
        public static void SetCommandsBinding(DependencyObject dependencyObject, List<ExecutorCommand> commands)
        {
            // A null target is an error, but a null command list is a no-op.
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }
            if (commands == null) return;
            // A direct cast, so a target that is not a UIElement throws InvalidCastException.
            var uiElement = (UIElement)dependencyObject;
            // Clearing replaces every earlier binding on the element, so repeated calls do not
            // duplicate entries.
            uiElement.CommandBindings.Clear();
            foreach (var item in commands)
            {
                uiElement.CommandBindings.Add(new CommandBinding(item.Command, item.OnExecute, item.OnCanExecute));
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// RoutedCommandを拡張したキーバインド
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="commands"></param>
        public static void SetKeyBinding(DependencyObject dependencyObject, List<ExecutorCommand> commands)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }
            if (commands == null) return;
            var uiElement = (UIElement)dependencyObject;
            uiElement.InputBindings.Clear();
            foreach (var item in commands)
            {
                // Commands with neither a key nor a modifier are skipped. Key.None with Ctrl is
                // still bound.
                if (item.Key != Key.None || item.ModifierKeys != ModifierKeys.None)
                {
                    // The item itself, not item.Command, becomes the KeyBinding's command. Items
                    // that do not implement ICommand are skipped silently.
                    if (item is ICommand)
                    {
                        uiElement.InputBindings.Add(new KeyBinding(item as ICommand, item.Key, item.ModifierKeys));
                    }
                }
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// RoutedCommandを拡張したボタンバインド
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="commands"></param>
        public static void SetButtonBinding(DependencyObject dependencyObject, params ExecutorCommand[] commands)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }
            if (commands == null) return;
            // A target that is not a ButtonBase throws InvalidCastException.
            var button = (ButtonBase)dependencyObject;
            foreach (var item in commands)
            {
                button.CommandBindings.Add(new CommandBinding(item.Command, item.OnExecute, item.OnCanExecute));
                // Overwritten on each pass, so with several commands the last one wins while all
                // bindings remain. Nothing is cleared, so repeated calls accumulate bindings.
                button.Command = item.Command;
            }
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
