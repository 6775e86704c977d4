/*
 * Holds the fill color used for solid-fill rendering, together with its property id, and a
 * collection of these settings built on TorvaTroProperties.
 */
using System.Windows;
using System.Windows.Media;
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Renderer
//
// [ファイルの概略]
// ベタ塗りレンダリングする際に使うパラメータを「SolidFillProperty」クラスとして
//*****************************************************************************************

namespace DataPool.Renderer
{
    public class SolidFillProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }
        public System.Windows.Media.Color FillColor { set; get; }

        // constructor
        public SolidFillProperty()
        {
            PropertyId = -1;
            // A new fill starts white.
            FillColor = Colors.White;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            var prop = new SolidFillProperty();
            // Color.FromRgb takes only R, G and B and sets alpha to 255, so the clone of a partly
            // transparent color comes back fully opaque; the color channels themselves match.
            prop.FillColor = System.Windows.Media.Color.FromRgb(this.FillColor.R, this.FillColor.G, this.FillColor.B);
            prop.PropertyId = this.PropertyId;
            return prop;
        }
    }

    //--------------------------------------
    // IRWorksProperties members ( base class : TorvaTroProperties<SolidFillProperty> )
    //--------------------------------------
    public class SolidFillProperties : TorvaTroProperties<SolidFillProperty>
    {
        // constructor
        public SolidFillProperties()
        {
        }
    }

}
