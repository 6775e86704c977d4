/*
 * Works out where the concave-depth handle of a star sits, as a Margin. It reads the target star's
 * XElement for size, scale and the ConcaveDepth ratio, puts the handle at an offset from the
 * unscaled centre, then scales that point about the centre.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;

namespace GalvaVan.Converter {
    public class StarConcaveConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            var star = values[0] as StarGraphic;
            var target = star.targetStar;
            var element = target.DataContext as XElement;
            var wh = XElementUtility.GetXElementWidthHeight(element);
            var scale = XElementUtility.GetXElementScaleXY(element);
            //GalvaVan.Graphic.StarGraphic原点は中心（スケールされたサイズ）←RectangleGraphicはthumbの左上
            var angle = XElementUtility.GetXElementRotateAngle(element);
            var skew = XElementUtility.GetXElementSkewAngle(element);
            // xmlの値から移動量を算出する
            var location = new Point(wh.Width / 2, wh.Height / 2);
            var density = XElementUtility.XParserPoint(element, "ConcaveDepth");
            location.X *= density.X;
            location.Y *= density.Y;
            // Y is subtracted so a positive depth moves up, since screen Y grows downward. For
            // example, width 100, height 60 and ConcaveDepth (0.5, 0.5) give location (25, 15) and
            // newloc (75, 15).
            var newloc= new Point((wh.Width / 2) + location.X, (wh.Height / 2) - location.Y);
            

            // The scale is applied about the centre (50, 30) in that example, so the handle
            // follows a scaled star without moving the centre.
            newloc = TransformUtility.AffinScaleTransform(scale.X, scale.Y, new Point(wh.Width / 2, wh.Height / 2), newloc);
            
            // Only Left and Top are set, placing the handle's top-left corner at the computed
            // point.
            return new Thickness(newloc.X, newloc.Y, 0, 0);
        } // end of Convert

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        }
    } // end of StarConcaveConverter
}
