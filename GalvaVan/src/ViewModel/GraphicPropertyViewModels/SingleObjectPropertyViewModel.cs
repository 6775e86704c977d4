/*
 * Copies one graphic's XElement into editable fields and writes them back. The constructor reads
 * size, rotation, skew, the keep-aspect flag and optional corner radii. Angles are negated when
 * read and again when written, so the fields hold the opposite sign of the stored angles.
 * UpdateProperty shifts the top-left by half the size change, writes the fields, runs the curve or
 * text resize with the old and new sizes, and finally calls UpdateGraphic.
 */
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using System;
using System.Windows;
using System.Xml.Linq;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    public class SingleObjectPropertyViewModel : ObjectPropertyViewModel
    {
        protected XElement _xData;
        public SingleObjectPropertyViewModel(XElement x)
        {
            // A null element leaves _xData unset and every field at its default.
            if (x == null)
            {
                return;
            }
            _xData = x;
            var widthHeight = XElementUtility.GetXElementWidthHeight(_xData);
            _sizeX = widthHeight.Width;
            _sizeY = widthHeight.Height;
            _rotate = -1.0 * XElementUtility.GetXElementRotateAngle(_xData);
            _skew = -1.0 * XElementUtility.GetXElementSkewAngle(_xData);
            _aspect = XElementUtility.XParserBool(_xData, "IsKeepAspect");
            if (_xData.Attribute("CornerRadiusX") != null)
            {
                // The value is parsed with the current culture; if the attribute is missing, the
                // field keeps its default.
                _cornerX = double.Parse(_xData.Attribute("CornerRadiusX").Value);
            }
            if (_xData.Attribute("CornerRadiusY") != null)
            {
                _cornerY = double.Parse(_xData.Attribute("CornerRadiusY").Value);
            }
        }

        public override void UpdateProperty()
        {
            // This is read before SetXElementWidthHeight, so it holds the old size that the offset
            // and resize calls need.
            Size size = XElementUtility.GetXElementWidthHeight(_xData);
            // The offset is half the size difference: an old width of 100 and a new width of 80
            // give an X offset of 10.
            Point offsetValue = new Point((size.Width - this._sizeX) / 2.0d, (size.Height - this._sizeY) / 2.0d);
            XElementUtility.OffsetXElementTopLeft(_xData, offsetValue);
            XElementUtility.SetXElementWidthHeight(_xData, this._sizeX, this._sizeY);

            // A single wrap brings angles from -360 to 0 into range, for example -30 becomes 330
            // and is stored as -330.
            if (_rotate < 0.0d)
            {
                _rotate += 360.0d;
            }
            XElementUtility.SetXElementRotateAngle(_xData, -1.0 * this._rotate);
            XElementUtility.SetXElementSkewAngle(_xData, -1.0 * this._skew);
            SetProperty("IsKeepAspect", this._aspect);
            SetProperty("CornerRadiusX", this._cornerX);
            SetProperty("CornerRadiusY", this._cornerY);
            if (XElementUtility.GetXGraphicTypeName(_xData) == "CurveGraphic")
            {
                ResizeCurveGraphic(_xData, size, new Size(this._sizeX, this._sizeY));
            }
            else if (XElementUtility.GetXGraphicTypeName(_xData) == "TextGraphic")
            {
                // Text graphics pass their stored CharWidth and CharHeight as the old character
                // size.
                Size oldSize = new Size(XElementUtility.XParserDouble(_xData, "CharWidth"), XElementUtility.XParserDouble(_xData, "CharHeight"));
                ResizeTextGraphic(_xData, size, oldSize, new Size(this._sizeX, this._sizeY));
            }
            XElementUtility.UpdateGraphic(_xData);
        }
        /// <summary>
        /// Shortcut for the base SetProperty that always targets _xData.
        /// </summary>
        public void SetProperty(string name, object obj)
        {
            this.SetProperty(this._xData, name, obj);
        }
    }
}
