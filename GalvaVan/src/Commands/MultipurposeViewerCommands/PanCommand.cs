using System;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Dictionary;
using GalvaVan.States;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.MultipurposeViewerCommands
{
    /// <summary>
    /// The pan command is always enabled.
    /// </summary>
    public class PanCommand : ICommand
    {
        // クエリー参照
        public bool CanExecute(object parameter)
        {
           return true;
        }

        // イベントを発生させる
        public event EventHandler CanExecuteChanged = delegate { };

        // コマンドを実行
        /// <summary>
        /// Puts the pan thumb over the viewer's content: the parameter is the scroll viewer it
        /// scrolls, whose content panel holds the mouse input layers.
        /// </summary>
        public void Execute(object parameter)
        {
            ScrollViewer scrollViewer = parameter as ScrollViewer;
            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.PAN) as PanThumb).Scrollviewer = scrollViewer;
            MouseInputUtility.ChangeMouseInputUIElement(MouseInputState.PAN, (scrollViewer.Content as Panel).Children);
            // The toolbar shows no tool while panning, so picking its selection tool again ends it.
            if (DesignToolUtility.SetState(DesignToolUtility.DesignToolEnum.Viewer_Pan)) DesignToolUtility.UpdateDesignToolView();
        }
    }

    //移動ボタンコマンド用コンバータ
    public class PanCommandConverter : IValueConverter
    {
        //○.Xaml→○.cs
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both directions pass through Convert.ToBoolean, so the conversion is symmetric.
            return System.Convert.ToBoolean(value);
        }
        //○.cs→○.Xaml
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToBoolean(value);
        }
    }
}
