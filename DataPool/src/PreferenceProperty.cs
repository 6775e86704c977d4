/*
 * Holds application-wide preferences: language, currency, unit, default text and drawing settings,
 * grid, 3D view key assignments, window colour styles and design areas. The constructor supplies
 * defaults, taking the language from DefaultLangIDUtility.GetStartupLangID, and Clone builds a
 * copy whose lists and styles can be edited without touching the original. WindowStyle holds an
 * index into WindowStyles.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataPool.Common;

namespace DataPool
{
    public class PreferenceProperty
    {
        /// <summary>
        /// The constructor picks DescenderLine, not BaseLine, which is the enum's zero value.
        /// </summary>
        public enum TextCharBaseHeightTypeEnum
        {
            BaseLine = 0,               // ベースラインフォント高さ
            DescenderLine = 1,          // ディセンダーラインフォント高さ      
        }

        public enum CurveFidelityEnum
        {
            High = 0,           //高
            Middle = 1,         //中
            Low = 2,            //低
        }

        public enum GridTypeEnum
        {
            Line = 0,
            Point = 1
        }

        /// <summary>
        /// Each 3D view action takes one modifier combination; the defaults give zoom, pan and
        /// rotate three different ones: Shift, Ctrl and Shift+Ctrl.
        /// </summary>
        public enum KeyAssignEnum
        {
            Ctrl = 0,
            Shift = 1,
            ShiftCtrl = 2
        }

        /// <summary>
        /// Stored as an int, though its default comes from a 16-bit Windows language ID.
        /// </summary>
        public int Language { get; set; }                                   // 初期言語

        public int Currency { get; set; }                                   // 通貨

        public bool IsUnitInch { get; set; }                                // 初期単位(true:Inch, false:Millimeter)

        public string ContentsPath { get; set; }                            // コンテンツフォルダ

        public string TextFontName { get; set; }                            // 初期テキストフォント名

        public TextCharBaseHeightTypeEnum TextCharBaseHeightType { get; set; }    // 初期テキスト高さ(基準)

        public double TextCharHeight { get; set; }                           // 初期テキスト高さ(mm)

        public Color GraphicEdgeColor { get; set; }                         // 作図時初期線カラー

        public Color GraphicFillColor { get; set; }                         // 作図時初期面カラー

        public CurveFidelityEnum CurveFidelity { get; set; }                // 曲線忠実度

        public GridTypeEnum GridType { get; set; }                          // グリッド線種

        /// <summary>
        /// A System.Windows.Size: its width and height hold the two spacings, and that type throws
        /// for negative values.
        /// </summary>
        public Size GridSpacing { get; set; }                               // グリッド間隔

        public KeyAssignEnum Zoom3dViewKey { get; set; }                    // 3Dズームキー

        public KeyAssignEnum Pan3dViewKey { get; set; }                     // 3Dパンキー

        public KeyAssignEnum Rotate3dViewKey { get; set; }                  // 3D回転キー

        public List<WindowStyleProperty> WindowStyles { get; set; }        // 色

        /// <summary>
        /// Starts at 0 while WindowStyles starts empty, so the index names no entry until a style
        /// is added.
        /// </summary>
        public int WindowStyle { get; set; }                                 // 選択中スタイルインデックス

        public List<DesignAreaProperty> DesignAreas { get; set; }            // 作業領域

        public PreferenceProperty()
        {
            // GetStartupLangID returns the user's default Windows language ID if it is one of the
            // six in its list, otherwise 1033; for example, a user language of 0x0411 is kept, and
            // any ID not in the list becomes 1033.
            this.Language = DefaultLangIDUtility.GetStartupLangID();
            this.Currency = 0;
            this.IsUnitInch = false;
            this.ContentsPath = "";
            this.TextFontName = "Arial";
            this.TextCharBaseHeightType = TextCharBaseHeightTypeEnum.DescenderLine;
            this.TextCharHeight = 20.0;
            this.GraphicEdgeColor = Colors.Black;
            this.GraphicFillColor = Colors.White;
            this.CurveFidelity = CurveFidelityEnum.High;
            this.GridType = GridTypeEnum.Line;
            this.GridSpacing = new Size(5.0, 5.0);
            this.Zoom3dViewKey = KeyAssignEnum.Shift;
            this.Pan3dViewKey = KeyAssignEnum.Ctrl;
            this.Rotate3dViewKey = KeyAssignEnum.ShiftCtrl;
            this.WindowStyles = new List<WindowStyleProperty>();
            this.WindowStyle = 0;
            this.DesignAreas = new List<DesignAreaProperty>();
        }

        public PreferenceProperty Clone()
        {
            PreferenceProperty newProperty = new PreferenceProperty();
            newProperty.Language = this.Language;
            newProperty.Currency = this.Currency;
            newProperty.IsUnitInch = this.IsUnitInch;
            newProperty.ContentsPath = this.ContentsPath;
            newProperty.TextFontName = this.TextFontName;
            newProperty.TextCharBaseHeightType = this.TextCharBaseHeightType;
            newProperty.TextCharHeight = this.TextCharHeight;
            // Color.FromRgb builds the copy from red, green and blue only, so both copied colours
            // are always fully opaque, even if the source had transparency.
            newProperty.GraphicEdgeColor = Color.FromRgb(this.GraphicEdgeColor.R, this.GraphicEdgeColor.G, this.GraphicEdgeColor.B);
            newProperty.GraphicFillColor = Color.FromRgb(this.GraphicFillColor.R, this.GraphicFillColor.G, this.GraphicFillColor.B);
            newProperty.CurveFidelity = this.CurveFidelity;
            newProperty.GridType = this.GridType;
            // Size is a struct, so assignment copies it.
            newProperty.GridSpacing = this.GridSpacing;
            newProperty.Zoom3dViewKey = this.Zoom3dViewKey;
            newProperty.Pan3dViewKey = this.Pan3dViewKey;
            newProperty.Rotate3dViewKey = this.Rotate3dViewKey;
            // Each style is cloned into the new instance's empty list, so editing a style on the
            // copy leaves the original's styles unchanged.
            foreach (WindowStyleProperty style in this.WindowStyles)
            {
                newProperty.WindowStyles.Add(style.Clone());
            }
            newProperty.WindowStyle = this.WindowStyle;
            // A new list holding the same elements: adding or removing areas on either side leaves
            // the other alone, but no element is cloned.
            newProperty.DesignAreas = new List<DesignAreaProperty>(DesignAreas);

            return newProperty;
        }
    }
}
