/*
 * Holds the placement and display state common to graphics: name, source type name, top-left
 * corner, center, size, scale, rotation, skew, lock, opacity, aspect lock, mirroring and a
 * resize-handle flag. Visibility is not stored on its own but read from Opacity. IsVisible and the
 * resize flag are marked XmlIgnore, so visibility reaches XML output only through Opacity. Clone
 * builds an independent copy field by field.
 */
using System;
using System.Windows;
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Graphic
//
// [ファイルの概略]
// グラフィックが使うパラメータを「GraphicProperty」クラスとして、
// 一括で集約するクラスを、「GraphicProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Graphic
{
    //----------------------------------------
    // 汎用グラフィックプロパティ
    //----------------------------------------
    public class GraphicProperty : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // グラフィックの名前
        public String Name { set; get; }

        // このクラスの元になったクラスのCLRクラス名
        public String GraphicTypeName { set; get; }

        // 左上の座標
        public double Top { set; get; }
        public double Left { set; get; }

        // 中心座標
        public Point Center { set; get; }
        
        // 幅
        public double Width { set; get; }
        public double Height { set; get; }

        // 拡大率
        public double ScaleX { set; get; }
        public double ScaleY { set; get; }

        // 回転 (form 0[degree] to 360[degree] )
        public double RotateAngle { set; get; }

        // 傾斜 (form 0[degree] to 360[degree] )
        public double SkewAngle { set; get; }

        // ロック状態
        public bool IsLocked { set; get; }

        // 表示・非表示状態
        [XmlIgnore]
        public bool IsVisible 
        { 
            // Setting visibility overwrites Opacity: true sets it to 1 and false sets it to 0. So
            // an opacity of 0.4 becomes 1 once IsVisible is set to true.
            set 
            {
                if( value == true )
                {
                    Opacity = 1;
                }
                else
                    Opacity = 0;
            }
            // Any non-zero Opacity counts as visible; for example, 0.4 reads as true, and only
            // exactly 0 reads as false.
            get
            {
                if (Opacity != 0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// This is the stored value behind IsVisible, and the member that carries visibility into
        /// XML output.
        /// </summary>
        public double Opacity { set; get; }

        // true: 縦横比固定, false: 縦横比可変
        public bool IsKeepAspect { set; get; }

        // true: 水平ミラー化, false: 通常描画
        public bool IsHorizontalMirror { set; get; }

        // true: 垂直ミラー化, false: 通常描画
        public bool IsVerticalMirror { set; get; }

        // true: 拡縮ハンドラ表示状態, false: 拡縮ハンドラ非表示状態
        [XmlIgnore]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowResizeAdornerTrigger { set; get; }

        //
        // Constructor
        //
        public GraphicProperty()
        {
            // Top, Left, Width and Height are not set here, so a new property starts with all four
            // at 0.
            PropertyId = -1;
            Name = "";
            GraphicTypeName = "";

            Center = new Point(0, 0);
            ScaleX = 1.0;
            ScaleY = 1.0;
            RotateAngle = 0.0;
            SkewAngle = 0.0;
            IsLocked = false;
            // This goes through the IsVisible setter, so a new property starts with Opacity 1.
            IsVisible = true;
            IsKeepAspect = true;
            IsHorizontalMirror = false;
            IsVerticalMirror = false;
            ShowResizeAdornerTrigger = false;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            var gp = new GraphicProperty();
            gp.PropertyId = this.PropertyId;
            gp.Name = this.Name;
            gp.GraphicTypeName = this.GraphicTypeName;
            gp.Center = new Point(this.Center.X, this.Center.Y);
            gp.ScaleX = this.ScaleX;
            gp.ScaleY = this.ScaleY;
            gp.Top = this.Top;
            gp.Left = this.Left;
            gp.Width = this.Width;
            gp.Height =this.Height;
            gp.RotateAngle = this.RotateAngle;
            gp.SkewAngle = this.SkewAngle;
            gp.IsLocked = this.IsLocked;
            // Copying Opacity also carries visibility over, because IsVisible is read from it.
            gp.Opacity = this.Opacity;
            gp.IsKeepAspect = this.IsKeepAspect;
            gp.IsHorizontalMirror = this.IsHorizontalMirror;
            gp.IsVerticalMirror = this.IsVerticalMirror;
            // The resize-handle flag is copied as well, even though it is left out of XML output.
            gp.ShowResizeAdornerTrigger = this.ShowResizeAdornerTrigger;
            return gp;
        }
    }
}
