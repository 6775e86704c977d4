/*
 * Holds the state of the context bar for a text graphic. The constructor reads the text's XML
 * element (`_xData` in the base class) once. From it, it fills the font, style, point, alignment
 * and stroke selections, and it builds the lists the bar offers. The font, style, alignment and
 * point setters first compare the new value with the XML and return when nothing changes.
 * Otherwise they call `SetPreviousDocument`, then `SetPropertyImpliment`, then
 * `TransitionUndoRedoList`, so the XML and the first selected `TextGraphic` are updated between
 * those two calls. The mirror and stroke setters go straight through `SetPropertyImpliment`,
 * without the XML check or the undo calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.Common;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    /// <summary>
    /// テキスト属性の文字データ
    /// </summary>
    public class TextContextBarViewModel : ObjectContextBarViewModel, INotifyPropertyChanged
    {
        #region define variables
        /// <summary>
        /// Ascending list of "N pt" strings for the point-size combo box. `InsertFontPointItem`
        /// keeps this order when it adds a typed size.
        /// </summary>
        public ObservableCollection<string> _fontPointItems = new ObservableCollection<string>()
        {
            "7 pt",
            "8 pt",
            "9 pt",
            "10 pt",
            "11 pt",
            "12 pt",
            "14 pt",
            "18 pt",
            "20 pt",
            "24 pt",
            "30 pt",
            "36 pt",
            "48 pt",
            "60 pt"
        };
        /// <summary>
        /// 文字列表示に使われているフォント
        /// </summary>
        private FontFamily _fontfamilyItem;

        /// <summary>
        /// 文字列表示に使われている書体
        /// </summary>
        private FontStyleItem _fontstyleItem;

        /// <summary>
        /// 文字列表示に使われているポイントサイズ
        /// </summary>
        private double _point;

        /// <summary>
        /// 文字列行揃え
        /// </summary>
        private LineAlimentEnum _lineAliment;
        #endregion
        #region enum
        /// <summary>
        /// The integer values match the LineAlignType attribute, so the constructor and the
        /// `LineAliment` setter convert by plain casts. An integer outside 0–3 casts to an unnamed
        /// enum value rather than failing.
        /// </summary>
        public enum LineAlimentEnum
        {
            LeftID = 0,
            RightID = 1,
            CenterID = 2,
            EvenID = 3
        }
        #endregion
        #region アクセサ
        //FontFamilyItem
        /// <summary>
        /// 使用できるフォントファミリーのリスト
        /// </summary>
        public ObservableCollection<FontFamily> FontFamilyItems { get; set; }

        //FontStyleItem
        /// <summary>
        /// 使用できる書体のリスト
        /// </summary>
        public ObservableCollection<FontStyleItem> FontStyleItemItems { get; set; }

        //LineThickItem
        //LineThickItem は基類ですでに作成されている

        //LineDashItem
        public ObservableCollection<string> StokeDashes { get; set; }

        //Stoke Width
        public ObservableCollection<string> StokeWidths
        {
            // `_lineThickItems` comes from the base class, so the stroke width list is shared with
            // the other object context bars.
            get { return _lineThickItems; }
        }

        // for ComboBoxEdit属性
        public ObservableCollection<string> FontPointItems
        {
            get { return _fontPointItems; }

        }
        /// <summary>
        /// 1.0 means not mirrored. Each mirror setter passes the new value on to the scale of the
        /// XML element.
        /// </summary>
        private double _horizontalMirror = 1.0;
        private double _verticalMirror = 1.0;
        private string _stokewidth = "";
        private string _stokedash = "";

        #endregion

        /// <summary>
        /// The order matters here: the style list must be built before the stored style ID is
        /// looked up in it.
        /// </summary>
        public TextContextBarViewModel(XElement x)
            : base(x)
        {
            FontStyleItemItems = new ObservableCollection<FontStyleItem>();
            FontFamilyItems = new ObservableCollection<FontFamily>();
            StokeDashes = new ObservableCollection<string>();

            // These three lists do not depend on the XML, so they are filled before any attribute
            // is read.
            CreateFontFamilyItems();
            CreateFontStyleItems();
            CreateStokeDashes();

            // XElement に設定されているフォント名を表示。
            // ただし表示できないフォントの場合はデフォルトフォントを表示する。
            IEnumerable<FontFamily> fonttemp;
            this._lineAliment = (LineAlimentEnum)XElementUtility.XParserInt(x, "LineAlignType");
            // The font and style are read only when the element has non-empty Text and at least
            // one TextCharacters child. Otherwise `_fontfamilyItem` and `_fontstyleItem` stay
            // null. Only the first TextCharacters child is ever used, here and in the setters.
            if( (0 < XElementUtility.GetAttribute(x, "Text").Length) && ( 0 < x.Elements("TextCharacters").Count() ) )
            {
                // A family matches when its `ToString()` is exactly equal to the FontName
                // attribute.
                fonttemp = System.Windows.Media.Fonts.SystemFontFamilies.Where<FontFamily>(y => y.ToString() == x.Elements("TextCharacters").First().Attribute("FontName").Value);
                _fontfamilyItem = (fonttemp == null || fonttemp.Count() == 0) ? System.Windows.Media.Fonts.SystemFontFamilies.First<FontFamily>() : fonttemp.First<FontFamily>();
                // XElement に登録されているフォントスタイルIDで表示内容を変える
                this._fontstyleItem = FontStyleItemItems.Where<FontStyleItem>(y => y.ID == GetFontStyleID(x.Elements("TextCharacters").First())).First<FontStyleItem>();
            }
            // FontPoint is read through the integer parser here, while the `FontPoint` setter
            // compares through `XParserDouble`.
            _point = XElementUtility.XParserInt(x, "FontPoint");
            // EdgeWidth becomes an "N pt" string, for example "2" becomes "2 pt". EdgeWidth and
            // EdgeLineType must exist: when an attribute is missing, `.Value` is read on null and
            // throws `NullReferenceException`.
            double temp = double.Parse(x.Attribute("EdgeWidth").Value);
            _stokewidth = temp.ToString() + " pt";
            _stokedash = x.Attribute("EdgeLineType").Value;
        }

        /// <summary>
        /// フォント（書体：HGSｺﾞｼｯｸM）のようなフォント書式を作成する。
        /// </summary>
        private void CreateFontFamilyItems()
        {
            // The installed families, in name order.
            foreach (FontFamily family in System.Windows.Media.Fonts.SystemFontFamilies.OrderBy(y => y.Source))
            {
                // Adds the families sorted by their `Source` name, so the combo box lists them
                // alphabetically.
                FontFamilyItems.Add(family);
            }
        }

        /// <summary>
        /// 登録されているフォントスタイルIDを取得
        /// </summary>
        private int GetFontStyleID(System.Xml.Linq.XElement x)
        {
            // The stored values are expected to be 0 or 2 for italic and 0 or 1 for bold. Their
            // sum is then the 0–3 style ID that `CreateFontStyleItems` assigns. For example,
            // italic 2 plus bold 1 gives 3, bold + italic.
            int italictype = XElementUtility.XParserInt(x, "ItalicType");
            int boldtype = XElementUtility.XParserInt(x, "BoldType");
            return italictype + boldtype;
        }

        /// <summary>
        /// The inverse of `GetFontStyleID`: bit 2 of the ID gives the italic value and bit 1 gives
        /// the bold value. For example, ID 3 gives italic 2 and bold 1, and ID 1 gives italic 0 and
        /// bold 1.
        /// </summary>
        private void DecodeFontStyleID(int id, ref int italic, ref int bold)
        {
            italic = id & 0x0002;
            bold = id & 0x0001;
        }

        /// <summary>
        /// 標準の書式（標準・太字・斜体・太字＋斜体）を作成。
        /// </summary>
        private void CreateFontStyleItems()
        {
            // The display names are looked up by the keys "0" to "3" in the FontStyleName table.
            // `First()` throws if a key is missing.
            StringTableHolder t = new StringTableHolder("FontStyleName");
            FontStyleItem standard = new FontStyleItem();
            standard.ID = 0;
            standard.Text = t.Where<StringTableStructure>(x => x.Key == "0").First<StringTableStructure>().Value;
            FontStyleItemItems.Add(standard);
            FontStyleItem bold = new FontStyleItem();
            bold.ID = 1;
            bold.Text = t.Where<StringTableStructure>(x => x.Key == "1").First<StringTableStructure>().Value;
            FontStyleItemItems.Add(bold);
            FontStyleItem italic = new FontStyleItem();
            italic.ID = 2;
            italic.Text = t.Where<StringTableStructure>(x => x.Key == "2").First<StringTableStructure>().Value;
            FontStyleItemItems.Add(italic);
            FontStyleItem bolditalic = new FontStyleItem();
            bolditalic.ID = 3;
            bolditalic.Text = t.Where<StringTableStructure>(x => x.Key == "3").First<StringTableStructure>().Value;
            FontStyleItemItems.Add(bolditalic);
        }

        private void CreateStokeDashes()
        {
            // Adds the line type names in the dictionary's enumeration order.
            foreach (KeyValuePair<int, string> kvp in _lTypeDictionary)
            {
                StokeDashes.Add(kvp.Value);
            }
        }

        /// <summary>
        /// Mirror処理
        /// 通常の回転処理のみを行うと回転が反転するため、反転前の状態で一旦回転角度を戻し、
        /// 反転後にもう一度回転角度を作成する。
        /// </summary>
        private void MirrorAngle(System.Xml.Linq.XElement x)
        {
            //RotationAngle
            double rotateAngle = XElementUtility.GetXElementRotateAngle(x);
            // An angle that is a multiple of 180 is its own mirror image, so it is left as it is.
            // For example, 30 becomes -30, while 0 and 180 are unchanged.
            if (rotateAngle % 180 != 0)
            {
                rotateAngle *= -1;
                XElementUtility.SetXElementRotateAngle(x, rotateAngle);
            }

            //SkewAngle
            double skewAngle = XElementUtility.GetXElementSkewAngle(x);
            // The skew angle uses the same rule as the rotation angle above.
            if (skewAngle % 180 != 0)
            {
                skewAngle *= -1;
                XElementUtility.SetXElementSkewAngle(x, skewAngle);
            }
        }

        /// <summary>
        /// Normalizes the typed text to "N pt" and, if that entry is new, inserts it into the point
        /// list in ascending order. It returns the normalized string so that the caller can select
        /// it.
        /// </summary>
        public string InsertFontPointItem(string str)
        {
            string pt = " pt";
            string setstr = str;
            // For example, input parsed as 10.5 gives "10.5 pt", which is not in the list.
            double point = TextInputEstimateUtility.GetTextPointValue(str);
            setstr = point.ToString() + pt;
            if (_fontPointItems.Contains(setstr))
            {
                //選択項目に含まれている場合は新規項目には追加しない
                return setstr;
            }

            int i;
            for (i = 0; i < _fontPointItems.Count; i++)
            {
                // The new entry goes before the first entry that is larger. For 10.5, the first
                // larger entry is "11 pt", so it is inserted at index 4.
                if (TextInputEstimateUtility.GetTextPointValue(_fontPointItems[i]) > point)
                {
                    _fontPointItems.Insert(i, setstr);
                    break;
                }
            }

            // `i` reaches `Count` only when no entry was larger (after an insert, `i` stays below
            // the new `Count`), so the value belongs at the end. For example, 72 is appended after
            // "60 pt".
            if (i >= _fontPointItems.Count)
            {
                _fontPointItems.Add(setstr);
            }
            return setstr;
        }

        public void SetFontPoint(string text)
        {
            double point = TextInputEstimateUtility.GetTextPointValue(text);
            // A zero or negative value is ignored, and the XML keeps its old size.
            if (point > 0)
            {
                XElementUtility.SetAttribute(_xData.Attribute("FontPoint"), point);
            }
        }

        public string GetFontPoint()
        {
            // Returns the raw attribute text, without the " pt" suffix that the `FontPoint`
            // property adds.
            return XElementUtility.GetAttribute(_xData, "FontPoint");
        }

        #region Implimentation INotifyPropertyChange with FontFamilyItem And FontStyleItem setter
        /// <summary>
        /// 変更を通知するイベント
        /// </summary>
        private PropertyChangedEventHandler _propertyCompleteHandler;

        /// <summary>
        /// 変更を通知するイベントの登録、削除を行います
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The synchronized accessors lock on this instance, so handlers added or removed from
            // other threads do not lose updates to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _propertyCompleteHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _propertyCompleteHandler -= value; }
        }

        /// <summary>
        /// 変更を通知する
        /// </summary>
        /// <param name="propertyNames">変更を通知するプロパティ名の配列</param>
        public void SendPropertyChanged(params string[] propertyNames)
        {
            // Does nothing when no handler is attached. Otherwise it raises one event for each
            // name, in the order given.
            if (_propertyCompleteHandler != null)
            {
                foreach (string p in propertyNames)
                {
                    _propertyCompleteHandler(this, new PropertyChangedEventArgs(p));
                }
            }
        }

        public FontFamily FontFamilyItem
        {
            get
            {
                return _fontfamilyItem;
            }
            set
            {
                // Compares against the XML instead of `_fontfamilyItem`, so a font that is already
                // stored causes no undo entry and no layout update.
                if (XElementUtility.GetAttribute(_xData.Elements("TextCharacters").First(), "FontName") == value.ToString())
                {
                    return;
                }
                // The change is made between `SetPreviousDocument` and `TransitionUndoRedoList` on
                // the shared model. Any new step that changes the document belongs between these
                // two calls.
                MasterDesignDataModel.GetInstance().SetPreviousDocument();
                SetPropertyImpliment<FontFamily>(ref _fontfamilyItem, value,
                () => { return (_fontfamilyItem == value); },
                () =>
                {
                    // Writes the XML first, then updates the first selected graphic. It assumes
                    // that graphic is a `TextGraphic`: the `as` cast yields null for any other
                    // type.
                    XElementUtility.SetAttribute(_xData.Elements("TextCharacters").First(), "FontName", value);
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).FontFamily = value;
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).UpdateLayout();
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).MeasureTextSize();
                },
                "SelectedItem", "FontFamily");
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            }
        }

        public FontStyleItem FontStyleItem
        {
            get
            {
                return _fontstyleItem;
            }
            set
            {
                int italic = 0;
                int bold = 0;
                // Decodes the wanted style so it can be compared with the stored ItalicType and
                // BoldType. For example, ID 2 gives italic 2 and bold 0.
                DecodeFontStyleID(value.ID, ref italic, ref bold);

                if ((XElementUtility.XParserInt(_xData.Elements("TextCharacters").First(), "ItalicType") == italic) &&
                    (XElementUtility.XParserInt(_xData.Elements("TextCharacters").First(), "BoldType") == bold))
                {
                    return;
                }
                MasterDesignDataModel.GetInstance().SetPreviousDocument();
                // This guard always returns false, so `SetPropertyImpliment` never skips on an
                // empty selection for the style.
                SetPropertyImpliment<FontStyleItem>(ref _fontstyleItem, value,
                () => { return false; },
                () =>
                {
                    italic = 0;
                    bold = 0;
                    DecodeFontStyleID(value.ID, ref italic, ref bold);
                    XElementUtility.SetAttribute(_xData.Elements("TextCharacters").First(), "ItalicType", italic);
                    XElementUtility.SetAttribute(_xData.Elements("TextCharacters").First(), "BoldType", bold);
                    // `_fontstyleItem` has already been set to the new value inside
                    // `SetPropertyImpliment`, so this runs the state action for the new style ID.
                    FontStyleStateDictionary.Instance[_fontstyleItem.ID]();
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).UpdateLayout();
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).MeasureTextSize();
                },
                "SelectedItem", "FontStyleItem");
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            }
        }

        public LineAlimentEnum LineAliment
        {
            get
            {
                return _lineAliment;
            }
            set
            {
                // Compares against the stored integer, so selecting the current alignment again
                // changes nothing.
                if (XElementUtility.XParserInt(_xData, "LineAlignType") == ((int)value))
                {
                    return;
                }
                MasterDesignDataModel.GetInstance().SetPreviousDocument();
                SetPropertyImpliment<LineAlimentEnum>(ref _lineAliment, value,
                () => { return (_lineAliment == value); },
                () =>
                {
                    // The XML attribute and the graphic both take the integer value of the enum.
                    XElementUtility.SetAttribute(_xData, "LineAlignType", ((int)value));
                    (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).LineAliment = (int)value;
                },
                "LineAliment");
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            }
        }
        #endregion

        // For FontPoints
        public string FontPoint
        {
            get
            {
                // The stored number is shown with the same " pt" suffix as the list entries, for
                // example 12 becomes "12 pt".
                return (_point.ToString() + " pt");
            }
            set
            {
                string fp = value;
                // The suffix is cut only when it follows some text. For example, "14 pt" becomes
                // "14", while "14" is parsed as it is.
                int idx = fp.IndexOf(" pt");
                if (idx > 0)
                {
                    fp = value.Substring(0, idx);
                }
                double setval = 0;
                // Text that does not parse leaves both the XML and the graphic unchanged.
                if (double.TryParse(fp, out setval))
                {
                    if (setval == XElementUtility.XParserDouble(_xData, "FontPoint"))
                    {
                        return;
                    }
                    MasterDesignDataModel.GetInstance().SetPreviousDocument();
                    SetPropertyImpliment<double>(ref _point, setval,
                    () => { return (_point == setval); },
                    () =>
                    {
                        XElementUtility.SetAttribute(_xData, "FontPoint", setval);
                        (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).FontPoint = setval;
                        (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).UpdateLayout();
                        (SelectorUtility.GetInstance().SelectedItems.First<GalvaVan.Graphic.Graphic>() as GalvaVan.Graphic.TextGraphic).MeasureTextSize();
                    },
                    "FontPoint", "Text");
                    MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
                }
            }
        }

        public double HorizontalMirror
        {
            get
            {
                return _horizontalMirror;
            }
            set
            {
                // The mirror setters make no undo entries. `MirrorAngle` runs before the scale is
                // written, so the angles are negated on each change that reaches this action.
                SetPropertyImpliment<double>(ref _horizontalMirror, value,
                () => { return (_horizontalMirror == value); },
                () => { MirrorAngle(_xData); XElementUtility.SetXElementScaleX(_xData, value); },
                "HorizontalMirror", "ScaleX");
            }
        }

        public double VerticalMirror
        {
            get
            {
                return _verticalMirror;
            }
            set
            {
                SetPropertyImpliment<double>(ref _verticalMirror, value,
                () => { return (_verticalMirror == value); },
                () => { MirrorAngle(_xData); XElementUtility.SetXElementScaleY(_xData, value); },
                "VerticalMirror", "ScaleY");
            }
        }

        public string StokeWidth
        {
            get
            {
                return _stokewidth;
            }
            set
            {
                // `SetLineThickness` in the base class receives the "N pt" string as it is.
                SetPropertyImpliment<string>(ref _stokewidth, value,
                () => { return (_stokewidth == value); },
                () => { SetLineThickness(value); },
                "SelectedItem", "StokeWidth");
            }
        }

        public string StokeDash
        {
            get
            {
                return _stokedash;
            }
            set
            {
                // The chosen line type name is written to the XML through the base class's
                // `SetLineType`.
                SetPropertyImpliment<string>(ref _stokedash, value,
                () => { return (_stokedash == value); },
                () => { SetLineType(_xData, value); },
                "SelectedItem", "StokeDash");
            }
        }

        /// <summary>
        /// `function` reports whether the value is unchanged. The call stops early only when the
        /// value is unchanged and nothing is selected. Otherwise the field is assigned, listeners
        /// are notified, and `action` then writes the XML and the graphic.
        /// </summary>
        protected void SetPropertyImpliment<T>(ref T target, T value, Func<bool> function, Action action, params string[] names)
        {
            if (function())
            {
                if (SelectorUtility.GetInstance().SelectedItems.Count == 0)
                {
                    return;
                }
            }
            // The field is assigned before `action` runs, so an action that reads the field (such
            // as the style dictionary call) sees the new value.
            target = value;
            SendPropertyChanged(names);
            action();
        }
    }
}
