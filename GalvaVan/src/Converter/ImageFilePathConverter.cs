/*
 * Turns an image file name into a BitmapImage loaded from the user images folder. When no such
 * file exists, it uses the placeholder image packed in the application instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using GalvaVan.Utilities;

namespace GalvaVan.Converter
{
    /// <summary>
    /// 画像ファイルの切り替え用コンバータ
    /// </summary>
    public class ImageFilePathConverter : IValueConverter
    {
        /// <summary>
        /// Pack URI of the placeholder image, used whenever the requested file is not on disk.
        /// </summary>
        private string _path = "pack://application:,,,/TorvaTro;component/Images/noimage.png";
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is appended as-is, so it must be a name relative to the user images
            // folder.
            string path = SpecialFolderUtility.UserImagesFolder() + value.ToString();
            Uri uri;

            if (File.Exists(path))
            {
                uri = new Uri(path);
            }
            else
            {
                uri = new Uri(_path);
            }
            return new System.Windows.Media.Imaging.BitmapImage(uri);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
