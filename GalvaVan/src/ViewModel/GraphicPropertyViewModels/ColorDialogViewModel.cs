/*
 * Abstract view model behind the color dialog. It keeps one ColorInfo whose RGB and HSL fields are
 * held in step: each RGB update recomputes HSL and each HSL update recomputes RGB, then
 * LuminanceMidColor is refreshed and the changes are announced. It also tracks whether a spot
 * color is chosen, switches the spot dictionary through MetallicColorDictionary and finds the
 * chosen entry by name. It builds the eight-slot recent color list as well. Subclasses implement
 * DecideColor and ApplyGraphicColor, and can call SetColorInformation to load the fill or edge
 * color of the current selection, with a delegate as fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.Graphic.PropertyDialog.ColorManager;
using GalvaVan.Utilities;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    /// <summary>
    /// カラーダイアログ操作管理クラス
    /// </summary>
    public abstract class ColorDialogViewModel : TorvaTroDataModel
    {
        #region プロパティ定義
        /// <summary>
        /// スポットカラーダイアログ使用可否フラグ用プロパティ
        /// </summary>
        private bool _isSpecialColor;
        /// <summary>
        /// スポットカラーの種別配列用プロパティ
        /// </summary>
        private StringTableHolder _specialColorTypes;
        /// <summary>
        /// スポットカラーの種別選択用インデックス配列用プロパティ
        /// </summary>
        private Dictionary<string, Border> _specialColors;
        /// <summary>
        /// 中間輝度色用プロパティ
        /// </summary>
        private Color _luminanceMidColor;
        #endregion プロパティ定義

        #region プロパティ
        /// <summary>
        /// スポットカラーダイアログ使用可否フラグ用プロパティ
        /// </summary>
        public bool IsSpecialColor
        {
            get { return _isSpecialColor; }
            set
            {
                // Setting the same value returns early and raises nothing.
                if (value == _isSpecialColor)
                {
                    return;
                }
                this._isSpecialColor = value;
                // ベーシックカラーダイアログと同時に表示を制御するフラグも更新が必要なため併せて指示
                this.SendPropertyChanged(new[] { "IsSpecialColor", "IsBasicColor" });
            }
        }

        /// <summary>
        /// ベーシックカラーダイアログ使用可否フラグ用プロパティ
        /// </summary>
        public bool IsBasicColor
        {
            // IsBasicColor has no field of its own; it is always the inverse of _isSpecialColor
            // and is notified from the IsSpecialColor setter.
            get
            {
                // スポットカラーダイアログ使用可否フラグと表示を制御するフラグのため返却値はNOT演算したもの
                return (!this._isSpecialColor);
            }
        }

        /// <summary>
        /// 表示色情報管理用プロパティ
        /// </summary>
        public ColorInfo ColorInfo { get; set; }
        /// <summary>
        /// 表示色用プロパティ(rgbから生成されるもの)
        /// </summary>
        public Color SpecifiedColor
        {
            // Computed from ColorInfo on every read, so a change is announced only by the explicit
            // SpecifiedColor notifications in the update methods.
            get { return this.ColorInfo.GenerateColor(); }
        }

        /// <summary>
        /// スポットカラーの種別配列用プロパティ
        /// </summary>
        public StringTableHolder SpecialColorTypes
        {
            get { return this._specialColorTypes; }
            set
            {
                // Unlike the other setters, this one notifies even when the same table is assigned
                // again.
                this._specialColorTypes = value;
                this.SendPropertyChanged(new[] { "SpecialColorTypes" });
            }
        }
        /// <summary>
        /// スポットカラーの種別選択用インデックス用プロパティ
        /// </summary>
        public int SpecialColorType { get; set; }
        /// <summary>
        /// スポットカラーの各レーザー色リスト用プロパティ
        /// </summary>
        public Dictionary<string, Border> SpecialColors
        {
            get { return this._specialColors; }
            set
            {
                // Comparison is by reference: a different dictionary instance notifies even when
                // it has the same entries.
                if (value == this._specialColors)
                {
                    return;
                }
                this._specialColors = value;
                this.SendPropertyChanged(new[] { "SpecialColors" });
            }
        }
        /// <summary>
        /// スポットカラーの選択色インデックス用プロパティ
        /// </summary>
        public int SpecialColorIndex { get; set; }
        /// <summary>
        /// Plain property without change notification; CreateSpecialColorName returns it only while
        /// IsSpecialColor is true.
        /// </summary>
        public String SpecialColorName { get; set; }
        /// <summary>
        /// 中間輝度色用プロパティ
        /// </summary>
        public Color LuminanceMidColor
        {
            get { return this._luminanceMidColor; }
            set
            {
                if (value == this._luminanceMidColor)
                {
                    return;
                }
                this._luminanceMidColor = value;
                this.SendPropertyChanged(new[] { "LuminanceMidColor" });
            }
        }

        /// <summary>
        /// ベーシックカラーリスト用プロパティ
        /// </summary>
        public List<Color> BasicColors { get; set; }
        /// <summary>
        /// 最近使用した色リスト用プロパティ
        /// </summary>
        public List<Color> RecentColors { get; set; }

        /// <summary>
        /// 特殊色の使用可否用プロパティ
        /// <remarks>使用する場合にスポット版にフラグON</remarks>
        /// </summary>
        public bool IsUseMetallicInk { get; set; }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected ColorDialogViewModel()
        {

            // 表示色情報管理用プロパティ
            this.IsSpecialColor = false;
            // ColorInfo starts as gray with Offset 0, and LuminanceMidColor is set to the same
            // gray to match.
            this.ColorInfo = new ColorInfo(Colors.Gray) { Offset = 0 };
            this.LuminanceMidColor = Colors.Gray;
            // SpecialColors stays null until SwitchSpecialColors runs, and SelectSpecialColor
            // treats null as index 0.
            this.SpecialColors = null;
            this.SpecialColorTypes = new StringTableHolder("SpecialColorType");
            this.SpecialColorType = 0;
            this.SpecialColorIndex = 0;
            this.SpecialColorName = "";

            this.BasicColors = new List<Color>();
            this.RecentColors = new List<Color>();

            // With this flag on, SetColorInformation turns IsSpecialColor on for any color whose
            // spot type is not SpotNone.
            this.IsUseMetallicInk = true;
        }
        #endregion コンストラクタ

        #region 抽象メソッド
        /// <summary>
        /// 色決定ボタン押下時の処理
        /// </summary>
        /// <param name="dlg">対象のウィンドウ</param>
        public abstract void DecideColor(Window dlg);
        /// <summary>
        /// 適用ボタン押下時の処理
        /// </summary>
        /// <param name="isTransparent">透明フラグ</param>
        public abstract void ApplyGraphicColor(bool isTransparent);
        #endregion 抽象メソッド

        #region 表示色操作関係
        #region HSL操作メソッド
        /// <summary>
        /// HSLの色相を変更
        /// </summary>
        /// <param name="hue">色相(0～360)</param>
        public void UpdateHue(int hue)
        {
            // The hue is bounded with 0 and 360, then RGB is recomputed from the new HSL triple.
            this.ColorInfo.Hue = ColorUtility.CheckUpperLowerLimit(hue, 0, 360);
            UpdateColorInfoFromHsl();
        }
        /// <summary>
        /// HSLの彩度を変更
        /// </summary>
        /// <param name="saturation">彩度(0～100)</param>
        public void UpdateSaturation(int saturation)
        {
            this.ColorInfo.Saturation = ColorUtility.CheckUpperLowerLimit(saturation, 0, 100);
            UpdateColorInfoFromHsl();
        }
        /// <summary>
        /// HSLの輝度を変更
        /// </summary>
        /// <param name="luminance">輝度(0～100)</param>
        public void UpdateLuminance(int luminance)
        {
            this.ColorInfo.Luminance = ColorUtility.CheckUpperLowerLimit(luminance, 0, 100);
            UpdateColorInfoFromHsl();
        }
        #endregion HSL操作メソッド

        #region RGB操作メソッド
        /// <summary>
        /// 赤値を変更
        /// </summary>
        /// <param name="red">赤値</param>
        public void UpdateRed(int red)
        {
            // Bounded with 0 and 255 before the byte cast, then HSL is recomputed from the new
            // RGB.
            this.ColorInfo.Red = (byte)ColorUtility.CheckUpperLowerLimit(red, 0, 255);
            this.UpdateColorInfoFromRgb();
        }
        /// <summary>
        /// 緑値を変更
        /// </summary>
        /// <param name="green">緑値</param>
        public void UpdateGreen(int green)
        {
            this.ColorInfo.Green = (byte)ColorUtility.CheckUpperLowerLimit(green, 0, 255);
            this.UpdateColorInfoFromRgb();
        }
        /// <summary>
        /// 青値を変更
        /// </summary>
        /// <param name="blue">青値</param>
        public void UpdateBlue(int blue)
        {
            this.ColorInfo.Blue = (byte)ColorUtility.CheckUpperLowerLimit(blue, 0, 255);
            this.UpdateColorInfoFromRgb();
        }

        /// <summary>
        /// 色を指定して値を更新
        /// </summary>
        /// <param name="color">色</param>
        public void UpdateSpecifiedColor(Color color)
        {
            // Alpha is copied here because the RGB path keeps it, while the HSL path never changes
            // it.
            this.ColorInfo.Alpha = color.A;
            this.ColorInfo.Red = color.R;
            this.ColorInfo.Green = color.G;
            this.ColorInfo.Blue = color.B;
            this.UpdateColorInfoFromRgb();
        }
        #endregion RGB操作メソッド

        #region RGB、HSLの更新制御
        /// <summary>
        /// RGB値からHSL値を計算して表示色情報管理用プロパティ値に反映
        /// </summary>
        private void UpdateColorInfoFromRgb()
        {
            // The color is rebuilt from the current channels, so the HSL values written below
            // always follow the RGB just set.
            Color color = this.ColorInfo.GenerateColor();
            int hue;
            int saturation;
            int luminance;
            // HSLに変換
            ColorUtility.RgbToHsl(color, out hue, out saturation, out luminance);
            // After the HSL fields are written, LuminanceMidColor is rebuilt from the new hue and
            // saturation at luminance 50. Then SpecifiedColor and every channel of ColorInfo are
            // announced.
            this.ColorInfo.Hue = hue;
            this.ColorInfo.Saturation = saturation;
            this.ColorInfo.Luminance = luminance;
            // 中間輝度指定色情報管理用プロパティ値を更新
            this.LuminanceMidColor = ColorUtility.HslToRgb(this.ColorInfo.Hue, this.ColorInfo.Saturation, 50);

            // 指定色の表示を更新
            this.SendPropertyChanged(new[] { "SpecifiedColor" });
            // プロパティへの変更通知を実施
            this.ColorInfo.OnPropertyChanged(new[] { "Alpha", "Red", "Green", "Blue", "Hue", "Saturation", "Luminance" });
        }
        /// <summary>
        /// HSL値からRGB値を計算して表示色情報管理用プロパティ値に反映
        /// </summary>
        private void UpdateColorInfoFromHsl()
        {
            // RGBに変換
            Color color = ColorUtility.HslToRgb(this.ColorInfo.Hue, this.ColorInfo.Saturation, this.ColorInfo.Luminance);
            // Only red, green and blue are written; alpha stays as it was.
            this.ColorInfo.Red = color.R;
            this.ColorInfo.Green = color.G;
            this.ColorInfo.Blue = color.B;
            // 中間輝度指定色情報管理用プロパティ値を更新
            this.LuminanceMidColor = ColorUtility.HslToRgb(this.ColorInfo.Hue, this.ColorInfo.Saturation, 50);

            // 指定色の表示を更新
            this.SendPropertyChanged(new[] { "SpecifiedColor" });
            // プロパティへの変更通知を実施
            this.ColorInfo.OnPropertyChanged(new[] { "Alpha", "Red", "Green", "Blue", "Hue", "Saturation", "Luminance" });
        }
        #endregion RGB、HSLの更新制御
        #endregion 表示色操作関係

        #region カラーダイアログ用の色作成処理
        /// <summary>
        /// 最近使用した色の作成
        /// </summary>
        /// <param name="colors">最近使用した色のリスト</param>
        public void GenerateRecentColors(List<Color> colors)
        {
            // The list is rebuilt to exactly eight entries: the last eight given colors in their
            // order, then white padding.
            this.RecentColors.Clear();
            int i = 0;
            int n = colors.Count;
            // ignoreCount skips the oldest entries: 10 colors give 2, so indices 2 to 9 are
            // copied; 3 colors give 0, and five white entries follow.
            int ignoreCount = (n <= 8) ? 0 : n - 8;
            for (int j = ignoreCount; j < n; ++j)
            {
                this.RecentColors.Add(colors[j]);
                ++i;
            }
            // エリア数8分までは白色で残りを埋める
            for (; i < 8; i++)
            {
                this.RecentColors.Add(Colors.White);
            }
        }
        #endregion カラーダイアログ用クラスの色作成

        #region スポットカラー選択ディクショナリの取得
        /// <summary>
        /// スポットカラーの種別選択が変更されたら呼び出す処理
        /// </summary>
        /// <param name="index">選択された種別配列のインデックス</param>
        public void SwitchSpecialColors(int index)
        {
            // The index is stored on MetallicColorDictionary.Instance before GetCurrentDictionary
            // is read, so the order of these two steps matters.
            MetallicColorDictionary particularColors = MetallicColorDictionary.Instance;
            particularColors.CurrentIndex = index; // 特殊色ディクショナリの切り替え先指定
            this.SpecialColors = particularColors.GetCurrentDictionary();
        }
        /// <summary>
        /// スポットカラーの選択が変更されたら呼び出す処理
        /// </summary>
        /// <param name="name">パターン選択の引数による変更</param>
        public void SelectSpecialColor(string name)
        {
            if (this.SpecialColors == null)
            {
                this.SpecialColorIndex = 0;
            }
            else
            {
                // 指定されたキー名から現在のディクショナリにおけるインデックスを取得
                int index = 0;
                // The index is the position of name in the dictionary's enumeration order. A name
                // that is not found leaves it at Count, one past the last entry, so with three
                // entries a missing name gives 3.
                foreach (KeyValuePair<string, Border> va in this.SpecialColors)
                {
                    if (name == va.Key)
                    {
                        break;
                    }
                    index += 1;
                }
                this.SpecialColorIndex = index;
            }
        }
        #endregion スポットカラー選択ディクショナリの取得

        #region 非独自UIメンバの値を独自UIに反映する処理
        /// <summary>
        /// 適用色の情報生成処理
        /// </summary>
        /// <param name="isTransparent">透明色の使用フラグ</param>
        /// <returns>生成した適用色を返却する</returns>
        public Color CreateApplyColor(bool isTransparent)
        {
            // A transparent request ignores ColorInfo altogether.
            if (isTransparent)
                return Colors.Transparent;

            // A null ColorInfo is replaced by a gray one, without the Offset the constructor sets,
            // before SpecifiedColor reads it.
            if (this.ColorInfo == null)
            {
                this.ColorInfo = new ColorInfo(Colors.Gray);
            }

            return this.SpecifiedColor;
        }
        /// <summary>
        /// スポットカラーの種類定義を生成
        /// </summary>
        /// <returns>スポットカラーの種類</returns>
        public int CreateSpecialColorType()
        {
            int type = 0;
            // 0 means no spot color. With a spot color, SpecialColorType index 0 gives 1 and any
            // other index gives 2, so index 1 yields 2.
            if (this.IsSpecialColor)
            {                
                if (this.SpecialColorType == 0)
                {
                    type = 1;
                }
                else
                {
                    type = 2;
                }
            }
            return type;
        }
        /// <summary>
        /// スポットカラーの色の名前を生成
        /// </summary>
        /// <returns>スポットカラーの色名</returns>
        public String CreateSpecialColorName()
        {
            // Empty unless IsSpecialColor is true, even when SpecialColorName holds a value.
            String colorName = "";
            if (this.IsSpecialColor)
            {
                colorName = this.SpecialColorName;
            }
            return colorName;
        }
        #endregion 非独自UIメンバの値を独自UIに反映する処理

        #region 色登録の必要性を判定する処理
        /// <summary>
        /// 変更した色情報が最近使用した色一覧と登録すべきか否かの判定処理
        /// </summary>
        /// <returns>処理結果の真偽値</returns>
        public bool IsColorToRecent()
        {
            bool isColor = false;

            // True only for a basic (non-spot) color that is not already in BasicColors; the check
            // uses Color equality, so alpha counts too.
            if (!this.IsSpecialColor && !this.BasicColors.Contains(this.SpecifiedColor))
            {
                isColor = true;
            }

            return isColor;
        }
        #endregion 色登録の必要性を判定する処理


        /// <summary>
        /// カラーダイアログの操作
        /// </summary>
        /// <param name="func">関数を格納したデリゲート</param>
        /// <param name="isFill">塗りつぶし指定の真偽値</param>
        protected void SetColorInformation(Func<SolidColor> func, bool isFill)
        {
            SolidColor solidColor = null;

            // Only vector graphics among the selected elements are considered, and only the first
            // one is read.
            IEnumerable<XElement> listXe = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x));

            if (listXe.Count() > 0)
            {
                if (isFill)
                {
                    solidColor = XElementUtility.GetXElementSolidFillColor(listXe.First());
                }
                else
                {
                    solidColor = XElementUtility.GetXElementEdgeColor(listXe.First());
                }
            }

            // The delegate supplies the color when nothing is selected or when the lookup returns
            // null.
            if (solidColor == null)
            {
                solidColor = func();
            }


            this.ColorInfo.SetColor(solidColor.Color);
            // With metallic ink disabled, a spot color in the element still comes in as a plain
            // color.
            if (this.IsUseMetallicInk)
            {
                this.IsSpecialColor = (solidColor.SpotColorType == SolidColor.SpotNone) ? false : true;
            }
            else
            {
                this.IsSpecialColor = false;
            }
            // Dictionary index 1 is chosen for SpotSilver and 0 for every other spot type, then
            // the entry named by SpotColorName is selected within it.
            this.SwitchSpecialColors(solidColor.SpotColorType == SolidColor.SpotSilver ? 1 : 0);
            this.SelectSpecialColor(solidColor.SpotColorName);
        }
    }
}
