using System;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows;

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
        public void Execute(object parameter)
        {
            // Only writes a marker to the console.
            Console.Write("!\n");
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
