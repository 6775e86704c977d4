/*
 * Backs a text property dialog by copying spacing, size, weight, curve-fit, overlap and
 * vertical-alignment values from a text graphic's XML into fields. Bound properties edit those
 * fields, and UpdateProperty writes them back. Width, height and line spacing are shown as
 * percentages while the XML holds ratios, and IsOverlap is exposed inverted. A separate preview
 * XML and TextGraphic at a fixed 80 points show the text on one row, and ChangeWeightValue pushes
 * weight changes to it. Writes through SetProperty re-lay out the first selected TextGraphic, so a
 * selection must exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GalvaVan.Graphic;
using System.Xml.Linq;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    /// <summary>
    /// 文字グラフィックのプロパティ変更を行うViewModel
    /// </summary>
    public class TextGraphicPropertyViewModel : TorvaTroDataModel
    {
        /// <summary>
        /// 百分率
        /// </summary>
        private const double percentage = 100;
        /// <summary>
        /// 1インチ=25.4 mm
        /// </summary>
        private const double INCH_NUM = 25.4;

        /// <summary>
        /// プレビュウ表示に使用するフォントポイント
        /// フォントポイントは初期生成のモデルと一致させる
        /// </summary>
        private const double PREVIEW_FONTPOINT = 80;

        /// <summary>
        /// プレビュウ表示の幅
        /// </summary>
        private const double PREVIEW_GRID_WIDTH = 200.0;

        #region Preference

        /// <summary>
        /// 字間
        /// </summary>
        private double _whitespace;
        /// <summary>
        /// 行間
        /// </summary>
        private double _linespace;
        /// <summary>
        /// 文字幅
        /// </summary>
        private double _width;
        /// <summary>
        /// 文字高さ
        /// </summary>
        private double _height;

        /// <summary>
        /// Raw curve-fit state from the XML; any value other than FIT_NONE reads as fitted in
        /// IsFitCurve.
        /// </summary>
        private int _fitCurveState = 0;

        /// <summary>
        /// Held as stored in the XML; the IsOverlap property exposes its negation.
        /// </summary>
        private bool _isOverlap = true;

        /// <summary>
        /// Weight ratio; TextWeight treats values within 0.09 of 1.0 as 1.0 when deciding whether a
        /// change is new.
        /// </summary>
        private double _textweight;
        #endregion

        #region Complement

        /// <summary>
        /// データとなるXML
        /// </summary>
        private XElement _xData;

        /// <summary>
        /// 初期生成時、インチだったのかミリだったのかを保持する
        /// </summary>
        private bool _isInch;
        #endregion
        #region Preview

        /// <summary>
        /// プレビューに表示するXML
        /// </summary>
        private XElement _previewXelement;

        /// <summary>
        /// プレビュー表示用のローカル領域のTextGraphic
        /// </summary>
        private TextGraphic _previewTextGraphic;

        /// <summary>
        /// 垂直アライメント
        /// </summary>
        private Common.StringTableStructure _vetticalAlignment;

        #endregion

        #region Initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="x">データとなるXML</param>
        /// <param name="isInch">表示単位インチなのかミリなのか判定</param>
        public TextGraphicPropertyViewModel(XElement x,bool isInch)
        {         
            // With a null element the object keeps default field values and no preview is built.
            if (x == null)
            {
                return;
            }

            // Linespace, CharWidth and CharHeight are scaled to percentages below, while
            // Whitespace and TextWeight are kept as stored.
            _xData = x;

            #region Preferrence初期化

            //　字間初期化
            _whitespace = Utilities.XElementUtility.XParserDouble(x, "Whitespace");
            //　行間の初期化
            _linespace = Utilities.XElementUtility.XParserDouble(x, "Linespace") * percentage;
            //　文字幅を初期化
            _width = Utilities.XElementUtility.XParserDouble(x, "CharWidth") * percentage;
            //　文字高さ初期化
            _height = Utilities.XElementUtility.XParserDouble(x, "CharHeight") * percentage;
            //　Fitcurveの初期化
            _fitCurveState = Utilities.XElementUtility.XParserInt(x, "FitCurveState");

            _isOverlap = Utilities.XElementUtility.XParserBool(x, "IsOverlap");


            _textweight = Utilities.XElementUtility.XParserDouble(x, "TextWeight");

            #endregion

            _isInch = isInch;

            // The two tables share keys: one holds the alignment entries and the other their
            // images, matched by key in VetticalAlignmentImage.
            VetticalAlignments = new Common.StringTableHolder("TextVerticalAligmnet");
            VetticalAlignmentImages = new Common.StringTableHolder("TextVerticalAligmnetImage");
            // The stored alignment key must match an entry of the table, since First is used to
            // pick it.
            _vetticalAlignment = VetticalAlignments.Where(y => y.Key == Utilities.XElementUtility.GetAttribute(x, "VerticalAligment")).First();

            CreatePreviewTextGraphic();
        }

        /// <summary>
        /// プレビュー表示用TextGraphicを作成する
        /// </summary>
        private void CreatePreviewTextGraphic()
        {
            int chainCurveThreadCount;
            // The preview works on an element separate from _xData, created at the origin.
            _previewXelement = GraphicTool.GraphicTextTool.CreateXElement(new System.Windows.Point(0, 0), new System.Windows.Point(0, 0), null, out chainCurveThreadCount);
            
            // Only "\r\n" line breaks are removed, so the preview shows the text as a single row
            // whose length sets the preview width below.
            string need_text = Utilities.XElementUtility.GetAttribute(_xData, "Text");
            //"pt" でのプレビューのため改行コードを削除する
           need_text = need_text.Replace("\r\n", "");
            Utilities.XElementUtility.SetAttribute(_previewXelement.Attribute("Text"),need_text);

            /// フォントポイントもPREVIEW用に設定する（通常画面と行送りを揃える）
            Utilities.XElementUtility.SetAttribute(_previewXelement.Attribute("FontPoint"), PREVIEW_FONTPOINT);
                                                
           // Characters are generated from the text. The first character block then takes the font
           // name of the source element's first block, and FontPoint is written again after this
           // step.
           GraphicTool.GraphicTextTool.CreateChars(_previewXelement, need_text);
           Utilities.XElementUtility.SetAttribute(_previewXelement.Descendants("TextCharacters").First().Attribute("FontName"), Utilities.XElementUtility.GetAttribute(_xData.Descendants("TextCharacters").First(), "FontName"));

           //プレビュー画面表示用
           Utilities.XElementUtility.SetAttribute(_previewXelement.Attribute("FontPoint"), PREVIEW_FONTPOINT);

            List<Graphic.TextCore.TextOnPathFormattedText> textOnPathFormattedTexts = new List<Graphic.TextCore.TextOnPathFormattedText>();
            List<Graphic.TextCore.TextOnPathCommon.Row_Info> rowinfos = new List<Graphic.TextCore.TextOnPathCommon.Row_Info>();

            // Fills rowinfos for the laid-out text, and only the first row's length is used for
            // width and alignment. The height comes from a sample string measured at 80 points
            // converted by 25.4/72, about 28.2 units.
            GraphicTool.GraphicTextTool.CreaateFormattedText(_previewXelement, need_text, PREVIEW_FONTPOINT, 1.0d, ref textOnPathFormattedTexts, ref rowinfos);

            ///単純な形でのテキスト表示略す べースラインが下揃えが望ましい
            FormattedText fText = new FormattedText("ABCabcjq", new System.Globalization.CultureInfo(DataPool.DataPool.Instance.Preference.Language), System.Windows.FlowDirection.LeftToRight, new Typeface(Fonts.SystemFontFamilies.First().Source), PREVIEW_FONTPOINT * INCH_NUM / 72.0, System.Windows.Media.Brushes.White);
          
            //プレビュー用の幅と高さを設定する
            Utilities.XElementUtility.SetXElementWidthHeight(_previewXelement,rowinfos.First().length,fText.Height );

            _previewTextGraphic = new TextGraphic();
            _previewTextGraphic.DataContext = _previewXelement;
            _previewTextGraphic.Focusable = false;
            _previewTextGraphic.IsHitTestVisible = false;
            _previewTextGraphic.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            // Rows at least 200 wide are left-aligned; narrower rows are centred.
            _previewTextGraphic.HorizontalAlignment = rowinfos.First().length >= PREVIEW_GRID_WIDTH ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Center; 
            PreviewTextGraphic = _previewTextGraphic;
        }

        #endregion

        protected void SetPropertyImpliment<T>(ref T target, T value, Func<bool> function, Action action, params String[] names)
        {
            // function runs before the assignment, so it compares against the old field value. The
            // update is skipped only when it reports no change and nothing is selected; otherwise
            // the field is set, each name is raised and action runs.
            if (function() && Utilities.SelectorUtility.GetInstance().SelectedItems.Count == 0)
                return;
            target = value;
            SendPropertyChanged(names);
            action();
        }

        #region Preferrence

        /// <summary>
        /// 字間
        /// </summary>
        public double Whitespace
        {
            get { return _whitespace; }
            set
            {
                SetPropertyImpliment(ref _whitespace,
                    value,
                    () => { return _whitespace == value; },
                    () => { },
                    "Whitespace");
            }
        }

        /// <summary>
        /// 行間
        /// </summary>
        public double Linespace
        {
            get { return _linespace; }
            set
            {
                SetPropertyImpliment(ref _linespace,
                    value,
                    () => { return _linespace == value; },
                    () => { },
                    "Linespace");
            }
        }

        /// <summary>
        /// 文字幅
        /// </summary>
        public double CharWidth
        {
            get { return _width; }
            set
            {
                SetPropertyImpliment(ref _width,
                    value,
                    () => { return _width == value; },
                    () => { },
                    "CharWidth");
            }
        }

        /// <summary>
        /// 文字高さ
        /// </summary>
        public double CharHeight
        {
            get { return _height; }
            set
            {
                SetPropertyImpliment(ref _height,
                    value,
                    () => { return _height == value; },
                    () => { },
                    "CharHeight");
            }
        }

        public double TextWeight
        {
            get { return this._textweight; }
            set { SetPropertyImpliment(ref _textweight,
                    value,
                    () =>
                    {
                        // The snap changes only the value seen by this comparison, so with nothing
                        // selected, 1.05 against a stored 1.0 is skipped as unchanged. The value
                        // stored is the one passed in.
                        if (Math.Abs(value - 1.0d) < 0.09)
                        {
                            value = 1.0d;
                        }
                   
                        return _textweight == value; 
                    },
                    () => { },
                    "TextWeight");
            }
        }

        /// <summary>
        /// カーブ沿い配置かどうか
        /// </summary>
        public bool IsFitCurve
        {
            get
            {
                if (_fitCurveState != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE)
                    return true;
                return false;
            }
            set
            {
                // Setting true stores FIT_PRESETCURVE, so any other non-none state read from the
                // XML is replaced; both IsFitCurve and FitCurveState are raised.
                SetPropertyImpliment(ref _fitCurveState,
                    value ? DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_PRESETCURVE  :  DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE,
                    () => { return _fitCurveState == ( value ? DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_PRESETCURVE : DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE );
                   },
                    () => { },
                    "IsFitCurve",
                    "FitCurveState");
            }
        }

        public bool IsOverlap 
        {
            get
            {
                // Inverted: the property is true when the stored overlap flag is false, and the
                // setter stores the negation of the value.
                return (!this._isOverlap);
            }
            set
            {
               SetPropertyImpliment(ref _isOverlap,
                   value ? false : true,
                    () => {return !_isOverlap == value;},
                    () => { },
                    "IsOverlap");
            }
        }
       
        #endregion
        #region Complement

        /// <summary>
        /// 表示単位インチならTrue
        /// </summary>
        public bool IsInchUnit
        {
            get { return _isInch; }
            set
            {
                // No change notification is raised for the unit.
                _isInch = value;
            }
        }
        #endregion

        /// <summary>
        /// プレビュー表示用のTextGraphic
        /// </summary>
        public TextGraphic PreviewTextGraphic 
        {
            get{ return this._previewTextGraphic; }
            set{ this._previewTextGraphic = value; }
        }

        /// <summary>
        /// 数値変化を PreviewTextgraphicに反映させる
        /// </summary>
        /// <param name="weight"></param>
        public void ChangeWeightValue(double weight)
        {
            // Writes only when the preview element has a TextWeight attribute and its text
            // differs; SetProperty also re-lays out the first selected graphic.
            SetProperty(_previewXelement, "TextWeight", weight);
            
            _previewTextGraphic.UpdateLayout();
            SendPropertyChanged("PreviewTextGraphic");
        }

        /// <summary>
        /// 変更実装
        /// </summary>
        public void UpdateProperty()
        {
            /// Preferrence 
            SetProperty(_xData, "Whitespace", _whitespace);
            // Percentages go back to ratios: 120 is stored as 1.2.
            SetProperty(_xData, "Linespace", _linespace / percentage);
            /// テキストの高さ変更値を比率に変換
            SetProperty(_xData, "CharWidth", _width / percentage);
            SetProperty(_xData, "CharHeight", _height / percentage);


            // CreateDefaultCurve writes FitCurveState itself and, when the state changed, resets
            // the selected graphic's curve before the remaining values are written.
            CreateDefaultCurve();

            SetProperty(_xData, "IsOverlap", _isOverlap);
            SetProperty(_xData, "TextWeight", _textweight);
            //変更を加える
            SetProperty(_xData, "VerticalAligment", _vetticalAlignment.Key);
            (Utilities.SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic).GenerateGraphicRender();
            (Utilities.SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic).MeasureTextSize();
        }

        /// <summary>
        /// デフォルトカーブに初期化する カーブ沿いの変更が行われた
        /// </summary>
        private void CreateDefaultCurve()
        {
            // The previous state has to be read before it is overwritten, otherwise the comparison
            // below could not detect a change.
            int beforeFitCurveState = int.Parse(Utilities.XElementUtility.GetAttribute(_xData, "FitCurveState"));

            SetProperty(_xData, "FitCurveState", _fitCurveState);

            if (beforeFitCurveState != _fitCurveState)
            {
                (Utilities.SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic).CreateDefaultCurve();
            }
        }

        private void SetProperty(XElement x,string name, object value)
        {
            if (x.Attribute(name) == null)
                return;

            // Compares string forms, so an unchanged value skips both the write and the relayout
            // of the first selected graphic.
            if (x.Attribute(name).Value == value.ToString())
                return;

            // Each actual write re-lays out and re-measures the first selected item as a
            // TextGraphic, which needs a non-empty selection.
            Utilities.XElementUtility.SetAttribute(x.Attribute(name), value);
            (Utilities.SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic).UpdateLayout();
            (Utilities.SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic).MeasureTextSize();
        }

        public Common.StringTableHolder VetticalAlignments
        {
            get;
            private set;
        }

        public Common.StringTableHolder VetticalAlignmentImages
        {
            get;
            private set;
        }

        public String VetticalAlignmentImage
        {
            get
            {
               // Finds the image whose key matches the current alignment; the setter ignores
               // values.
               return  VetticalAlignmentImages.Where(x => x.Key == _vetticalAlignment.Key).First().Value;
            }
            set { }
        }

        public GalvaVan.Common.StringTableStructure VetticalAlignment
        {
            get { return _vetticalAlignment; }
            set {
                _vetticalAlignment = value;
                // Raising VetticalAlignmentImage as well lets the bound image refresh along with
                // the alignment.
                SendPropertyChanged("VetticalAlignment","VetticalAlignmentImage");
            }
        }
    }
}
