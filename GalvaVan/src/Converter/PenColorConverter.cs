/*
 * Multi-binding converter that picks a line color: values[0] is a flag read as a Boolean and
 * values[1] is the XElement that carries the color. A false flag yields Colors.Transparent, a true
 * flag yields the color parsed from the element's Color entry, and any missing or unresolved input
 * yields DependencyProperty.UnsetValue, so the binding falls back to its fallback or default
 * value.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using GalvaVan.Utilities;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Converter
{
    /// <summary>
    /// 指定した線色で線色を変更するIMultiValueConverterクラス.
    /// </summary>
    internal class PenColorConverter : IMultiValueConverter
    {
        #region IMultiValueConverter メンバ

        /// <summary>
        /// 指定した線色で線色の上書きをするメソッド.
        /// </summary>
        /// <param name="values">線色情報（Color, Alpha）.</param>
        /// <param name="targetType">型情報.</param>
        /// <param name="parameter">パラメータ.</param>
        /// <param name="culture">カルチャ情報.</param>
        /// <returns>変換結果.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2 || values[0].ToString().Length <= 0 || values[1] == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // WPF passes UnsetValue for a source binding that has not resolved yet, and
            // System.Convert.ToBoolean would throw on it.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // Accepts a bool or text such as "True" or "False"; other text throws FormatException.
            bool isChange = System.Convert.ToBoolean(values[0]);
            if (!isChange) // 線色の継承
            {
                return Colors.Transparent;
            }
            XElement element = values[1] as XElement;
            
            if (element == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return XElementUtility.XParserColor(element, "Color");
        }

        /// <summary>
        /// 逆変換メソッド.
        /// </summary>
        /// <param name="value">変換値.</param>
        /// <param name="targetTypes">型情報.</param>
        /// <param name="parameter">パラメータ.</param>
        /// <param name="culture">カルチャ情報.</param>
        /// <returns>変換結果.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion is one way; nothing is written back to the sources.
            return (null);
        }
        #endregion
    }
}
