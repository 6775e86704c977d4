/*
 * Builds the XML element for a new ellipse graphic and registers a matching node in the design
 * object tree. The element gets a fresh id from GraphicToolInnerUtility.MakeId, its position and
 * size from the arguments, and neutral transform values. Edge and fill settings come from the
 * application defaults, including child elements for edge colour, solid fill colour and gradation.
 */
using GalvaVan.Utilities;
using System.Xml.Linq;

namespace GalvaVan.GraphicTool {
    using GalvaVan.ViewModel;
    using System.Windows;

    //--------------------
    //  楕円グラフィック作成クラス
    //--------------------
    internal class GraphicEllipseTool{
        /// <summary>
        /// pnt gives the top-left corner and area gives the size: pnt (10,20) with area (100,50)
        /// yields Left 10, Top 20, Width 100, Height 50.
        /// </summary>
        public static XElement CreateXElement(Point pnt, Point area){
            // The same id is written to PropertyId and passed to AddDesignObjectNode, which links
            // the element to its tree node.
            int mPropertyId = GraphicToolInnerUtility.MakeId();
            DataPool.App.AppSetting appSetting = DataPool.DataPool.Instance.AppSetting;
            // IsDecorate and IsEditDecorate come after the child elements in the argument list but
            // still become attributes, since LINQ to XML keeps attributes apart from child
            // content.
            XElement xElem = new XElement("EllipseGraphic",
                new XAttribute("PropertyId", mPropertyId),                      //オブジェクトID
                new XAttribute("Name", "Ellipse"),                              //グラフィックオブジェクトの名前
                new XAttribute("GraphicTypeName", "EllipseGraphic"),            //クラス名
                new XAttribute("Top", pnt.Y),                                   //Graphic位置Top
                new XAttribute("Left", pnt.X),                                  //Graphic位置Left
                new XAttribute("Center", "0,0"),                                //Graphicの中心座標
                new XAttribute("Width", area.X),                                //Graphic Width
                new XAttribute("Height", area.Y),                               //Graphic Height
                new XAttribute("ScaleX", 1.0),                                  //Graphic 横倍率
                new XAttribute("ScaleY", 1.0),                                  //Graphic 縦倍率
                new XAttribute("RotateAngle", 0.0),                             //回転角
                new XAttribute("SkewAngle", 0.0),                               //傾斜角
                new XAttribute("IsLocked", false),                              //ロック
                new XAttribute("IsVisible", true),                              //表示/非表示
                new XAttribute("Opacity", 1.0),                                 //Opacity
                new XAttribute("IsKeepAspect", true),                           //アスペクト比維持
                new XAttribute("IsHorizontalMirror", false),                    //左右反転
                new XAttribute("IsVerticalMirror", false),                      //上下反転
                new XAttribute("IsEdge",appSetting.DefaultLineEdge),            //枠線表示
                new XAttribute("EdgeLineType", "SolidLine"),                    //線種
                new XAttribute("EdgeWidth", 1.0),                               //線幅
                new XAttribute("FillType", appSetting.DefaultFillType),         //塗り
                XElementUtility.CreateSolidColorXElement("EdgeColors",
                    appSetting.GetDefaultLineColor()),                          //枠線色の設定
                XElementUtility.CreateSolidColorXElement("SolidFillColors",
                    appSetting.GetDefaultSolidFillColor()),                     //塗り単色色の設定
                XElementUtility.CreateGradationXElement("Gradations",
                    appSetting.GetDefaultGradation()),                          //グラデーション色の設定
                new XAttribute("IsDecorate", false),                            //装飾設定
                new XAttribute("IsEditDecorate", false));                       //装飾編集設定
            //
            //オブジェクトツリー用ノード作成
            MasterDesignDataModel.GetInstance().AddDesignObjectNode(mPropertyId, 3, "Ellipse", "EllipseGraphic");

            // The returned element is not attached to any document here, while its tree node has
            // already been added.
            return xElem;
        }
    }
}
