/*
 * A one-way value converter that parses a string into a double, with no reverse conversion.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GalvaVan.Converter
{
    // 文字列を数値に変換するコンバータ
    class CutContourThicknessConverter : IValueConverter
    {
        public object Convert
        (
            object value,             // プロパティから渡された値
            Type targetType,          // 宛先プロパティの型情報
            object parameter,         // パラメータ
            System.Globalization.CultureInfo culture // カルチャ情報
        )
        {
            String val = value as String;
            // Double.Parse uses the current culture, not the culture argument, so "1.5" reads as
            // 1.5 only where "." is the decimal separator. A non-string value becomes null before
            // parsing.
            return Double.Parse(val);
        }

        // 値を逆変換するメソッド
        // UI部品 <- プロパティ
        public object ConvertBack
        (
            object value,             // 変換された値
            Type targetTypes,       // 変換先プロパティの型情報
            object parameter,         // パラメータ
            System.Globalization.CultureInfo culture // カルチャ情報
        )
        {
            // Any value passed back yields null.
            return null;
        }
    }
}
