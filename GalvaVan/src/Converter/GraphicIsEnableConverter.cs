/*
 * A multi-value converter that reduces two boolean-like inputs to one flag. The result is true
 * only when the first input parses as true and the second as false. An input that is empty, unset
 * or not a bool text gives DependencyProperty.UnsetValue, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GalvaVan.Converter
{
    class GraphicIsEnableConverter : IMultiValueConverter
    {
        public object Convert
        (
            object[] values,          // UI部品から渡された値
            Type targetType,          // 宛先プロパティの型情報
            object parameter,         // パラメータ
            System.Globalization.CultureInfo culture // カルチャ情報
        )
        {
            // UnsetValue's text is not empty, so an unset input passes this check and is caught by
            // the next one.
            if (values[0].ToString().Length < 1 || values[1].ToString().Length < 1)
                return DependencyProperty.UnsetValue;
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;
            bool isOpen;
            // bool.TryParse ignores case, so "True" and "false" both parse, while "1" or "yes"
            // give UnsetValue.
            if (!bool.TryParse(values[0].ToString(), out isOpen))
                return DependencyProperty.UnsetValue;
            bool isEnable;
            if (!bool.TryParse(values[1].ToString(), out isEnable))
                return DependencyProperty.UnsetValue;
            // Worked cases: isOpen false gives false; isOpen true with isEnable true gives false;
            // isOpen true with isEnable false gives true. The result is isOpen && !isEnable.
            return !isOpen ? false : isEnable ? false : true;
        }

        // 値を逆変換するメソッド
        // UI部品 <- プロパティ
        public object[] ConvertBack
        (
            object value,             // 変換された値
            Type[] targetTypes,       // 変換先プロパティの型情報
            object parameter,         // パラメータ
            System.Globalization.CultureInfo culture // カルチャ情報
        )
        {
            return null;
        }
    }
}
