/*
 * Backs a print-and-cut settings dialog for one design. It loads the layout and printer settings
 * of the first product linked to that design and lets bound controls edit sheet size, scale,
 * offsets, gap and repeat count. It then writes them back, or packs them into a printer-private
 * DEVMODE. Dimension setters take values in the unit shown (inch or millimetre) and store
 * millimetres after clamping. They then rerun OutputCirculationUtility.CalculateOffsetCoords, so
 * _circulation and _offsetCoords stay in step, recompute CirculationMax and hand the sheet and
 * copies to the ProcessWindowViewModel singleton. Init runs in the constructor and fills the
 * selections, _designSize and the first offsets that every setter relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using DataPool;
using DataPool.Product.Common;
using System.Drawing.Printing;

using GalvaVan.Commands.ProcessCommands;
using GalvaVan.Common;
using GalvaVan.Converter;
using GalvaVan.Queries;
using GalvaVan.PrivateDevmode.BN20;
using GalvaVan.ViewModel.Interface;
using GalvaVan.Utilities;

namespace GalvaVan.ViewModel
{
	/// <summary>
	/// Stored lengths are millimetres and scales are percentages, whatever unit the dialog shows;
	/// conversion happens only at the setter boundary and in the design-area command.
	/// </summary>
	public class PrintandCutProcessViewModel : TorvaTroDataModel, IGetPrivateDevMode<BN20DEVMODE>, ICreateOutputRawDataModel , IOutputCirculation , IInkMode
	{

		/// <summary>
		/// 印刷領域の大きさの最小値と最大値
		/// </summary>
		private const double AREAX_MIN = 25.4;
		/// <summary>
		/// The width limits are millimetres. In inch mode the setters divide them by inchNum before
		/// clamping typed input, so 480.2 mm becomes a cap of about 18.9 in.
		/// </summary>
		private const double AREAX_MAX = 480.2;

		private const double AREAY_MIN = 25.4;
		/// <summary>
		/// The height cap of 10000 mm becomes about 393.7 in when the dialog shows inches.
		/// </summary>
		private const double AREAY_MAX = 10000.0;

		/// <summary>
		/// 印刷領域に対する原稿のサイズの最小値、最大値
		/// </summary>
		private const double SIZE_MIN = 0.1;
		/// <summary>
		/// The scale limits are percentages. Every offset calculation uses scale / 100, so 100
		/// prints the design at its own size and 50 halves it.
		/// </summary>
		private const double SIZE_MAX = 1000.0;

        /// <summary>
        /// 位置の最小値と最大値
        /// </summary>
		private const double POSX_MIN = 0.0;
		/// <summary>
		/// The position limits are millimetres and are applied twice in the setters: first to the
		/// typed value in the shown unit, then again after conversion to millimetres.
		/// </summary>
		private const double POSX_MAX = 480.2;

		private const double POSY_MIN = 0.0;
		private const double POSY_MAX = 10000.0;

		/// <summary>
		/// インチ単位かどうか
		/// </summary>
		protected bool _isInch = false;

		/// <summary>
		/// These are the short flag values written into the DEVMODE's yes/no fields.
		/// </summary>
		private const short _true = 1;
		private const short _false = 0;

		/// <summary>
		/// 印刷領域の幅
		/// </summary>
		private double _printableAreaWidth;

		/// <summary>
		/// 印刷領域の高さ
		/// </summary>
		private double _printableAreaHeight;

		/// <summary>
		/// 原稿サイズの印刷領域に対して倍率（横方向）
		/// </summary>
		private double _printableSizeScaleX;

		/// <summary>
		/// 原稿サイズの印刷領域に対して倍率（縦方向）
		/// </summary>
		private double _printableSizeScaleY;

		/// <summary>
		/// 左オフセット
		/// </summary>
		private double _positionLeft;

		/// <summary>
		/// 上オフセット
		/// </summary>
		private double _positionTop;

		/// <summary>
		/// 回数
		/// </summary>
		private int _circulation;
		/// <summary>
		/// 回数の上限
		/// </summary>
		private int _circulationMax;
		/// <summary>
		/// クリースの長さ
		/// </summary>
		private double _gulf;

		/// <summary>
		/// One mirror flag; saving writes it to both the horizontal and vertical mirror of the
		/// layout, and Init reads it back from the horizontal one.
		/// </summary>
		private bool _isMirror = false;
		/// <summary>
		/// These hold entries picked from StringTableHolder lists. Their Key strings are parsed as
		/// numbers when the DEVMODE is built or settings are saved, so a non-numeric key throws
		/// there.
		/// </summary>
		private StringTableStructure _overPrint;
		private bool _isBackToOriginAfterPrint = false;
		private StringTableStructure _pageIntervalID;
		/// <summary>
		/// The media key also selects the resolution row used by CheckWidth, so it has to be set
		/// before CheckWidth runs; Init assigns it first for that reason.
		/// </summary>
		private GalvaVan.Common.StringTableStructure _mediaTypeID;
		/// <summary>
		/// Ink mode key "0" means no special colours in the DEVMODE, and it is the only mode that
		/// allows bidirectional printing.
		/// </summary>
		private GalvaVan.Common.StringTableStructure _inkModeID;
        private Common.StringTableStructure _dryTimeID;

		/// <summary>
		/// The design's extent, from (0,0) to its right and bottom edges. It is set once in Init
		/// and multiplied by scale / 100 in every offset calculation.
		/// </summary>
		private Rect _designSize = new Rect();
		/// <summary>
		/// Changing the unit flag does not convert stored values; it only changes how later input
		/// to the setters is read.
		/// </summary>
		public bool IsInchUnit
		{
			get
			{
				return _isInch;
			}
			set
			{
				_isInch = value;
			}
		}

		/// <summary>
		/// 印刷領域の幅
		/// </summary>
		public double PrintableAreaWidth
		{
			get
			{
				return _printableAreaWidth;
			}
			set
			{
                // The range test compares raw input with millimetre limits, while the clamp inside
                // uses limits in the shown unit. An inch value that trips the test but is in range
                // therefore passes through unchanged: 10 in stays 10.
                double temp = value;

				if(value < AREAX_MIN || AREAX_MAX < value)
				{
					temp = Math.Min(value, (_isInch ? AREAX_MAX / inchNum : AREAX_MAX));
					temp = Math.Max(temp, (_isInch ? AREAX_MIN / inchNum : AREAX_MIN));
				}
                if (_isInch)
                {
                    // The stored width is always in millimetres. In inch mode the value is
                    // converted here, before CheckWidth rounds and clamps it in millimetres.
                    temp *= inchNum;
                }

				// CheckWidth rounds to 0.1 mm, widens the width until its dot row meets the
				// alignment test, and clamps to the width limits again.
				temp = CheckWidth(temp);

				// An unchanged width still raises a change notice, so a bound control can re-read
				// the stored value in place of input that rounding made equal to it.
				if(_printableAreaWidth == temp)
				{
					this.SendPropertyChanged("PrintableAreaWidth");
					return;
				}

				_printableAreaWidth = temp;
				// The ref arguments let CalculateOffsetCoords rewrite the copy count and offset
				// list in place for the new sheet. The design is passed scaled: a 200 mm wide
				// design at 50 is passed as 100 mm.
				OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
				// CalcCirculationMax reruns the same calculation from a request of 99 copies and
				// returns the count left; it rewrites _offsetCoords once more.
				this.CirculationMax = CalcCirculationMax();
				SendPropertyChanged("PrintableAreaWidth", "Circulation", "Value");
                // The process window singleton receives the sheet size in millimetres and rebuilds
                // its copies from the count and offsets just computed.
                ProcessWindowViewModel.GetInstance().SheetSize = new Size(_printableAreaWidth, _printableAreaHeight);
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("SheetSize", "Circulations");
			}
		}

        /// <summary>
        /// 印刷領域幅が範囲内にあるかチェック
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        private double CheckWidth(double w)
        {
            // correctWidth is held in tenths of a millimetre. For example, 210.04 gives (210.04 +
            // 0.05) * 10 = 2100.9, which truncates to 2100.
            double correctWidth = (double)(int)((w + 0.05f) * 10);// 小数点第2位を四捨五入する
            // The resolution comes from the table row keyed by the current media. The Pig table is
            // used only in the PigPlusCMYK_P ink state. First throws if the media key has no row,
            // and int.Parse throws on a non-number.
            int resolution = int.Parse(new StringTableHolder(UseMetalicInkUtility.InkModeState == (int)GalvaVan.Parameters.Parameter.InkMode.PigPlusCMYK_P ? "PrintandCutMediaResolutionPig" : "PrintandCutMediaResolution").Where(x => x.Key == _mediaTypeID.Key).First().Value);
            // The loop steps up 0.1 mm at a time. Tenths times resolution times 10 / 254, plus 5
            // and divided by 10, is the dot count rounded to the nearest dot. Three times that,
            // rounded up to a multiple of 4, must be divisible by 3. For resolution 300 and 2100
            // tenths, the dot count is 2480 and 7440 passes, so 210.0 mm is kept. The test always
            // passes once the dot count is a multiple of 4.
            while (true)
            {
                if (FourByteAlign((((int)correctWidth * resolution * 10 / 254) + 5) / 10 * 3) % 3 == 0)
                {
                    break;
                }
                else
                {
                    correctWidth++;
                }
            }
            // The tenths are turned back into millimetres, and the result is clamped after the
            // loop, because widening can push a width near the top above AREAX_MAX.
            double retWidth = correctWidth / 10;

            if (retWidth < AREAX_MIN)
            {
                retWidth = AREAX_MIN;
            }
            if (retWidth > AREAX_MAX)
            {
                retWidth = AREAX_MAX;
            }

            return retWidth;
        }

        /// <summary>
        /// Rounds n up to the next multiple of 4 by adding 3 and clearing the low two bits: 15
        /// becomes 18 &amp; ~3 = 16, and 12 stays 12.
        /// </summary>
        private long FourByteAlign(int n)
        {
            return ((n + 3) & ~((long)3));
        }

        /// <summary>
        /// 印刷領域高さが範囲内にあるかをチェック
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        private double CheckHeight(double h)
        {
            // Height is only rounded to 0.1 mm and clamped, with no resolution step: 297.06
            // becomes (297.06 + 0.05) * 10 = 2971.1, which truncates to 2971 and gives 297.1.
            double multi = (int)((h + 0.05f) * 10) / 10f;

            if (multi < AREAY_MIN)
            {
                multi = AREAY_MIN;
            }
            if (multi > AREAY_MAX)
            {
                multi = AREAY_MAX;
            }

            return multi;
        }

        /// <summary>
		/// 印刷領域の高さ
		/// </summary>
		public double PrintableAreaHeight
		{
			get
			{
				return _printableAreaHeight;
			}
			set
			{
				// This follows the same steps as the width setter: clamp in the shown unit,
				// convert to millimetres, then round and clamp in CheckHeight.
				double temp = value;
				if(value < AREAY_MIN || AREAY_MAX < value)
				{
					temp = Math.Min(value, (_isInch ? AREAY_MAX / inchNum : AREAY_MAX));
					temp = Math.Max(temp, (_isInch ? AREAY_MIN / inchNum : AREAY_MIN));
				}
				if (_isInch)
				{
					temp *= inchNum;
				}

                temp = CheckHeight(temp);

				// An unchanged height still raises a notice so a bound control shows the stored
				// value.
				if (_printableAreaHeight == temp)
				{
					this.SendPropertyChanged( "PrintableAreaHeight");
					return;
				}

				_printableAreaHeight = temp;
				// A new height changes how many copies fit, so the offsets, count and maximum are
				// all recomputed before the process window is updated.
				OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
				this.CirculationMax = CalcCirculationMax();
				SendPropertyChanged("PrintableAreaHeight", "Circulation");
                ProcessWindowViewModel.GetInstance().SheetSize = new Size(_printableAreaWidth, _printableAreaHeight);
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);

                ProcessWindowViewModel.GetInstance().SendPropertyChanged("SheetSize", "Circulations");
			}
		}

		/// <summary>
		/// 原稿サイズの倍率横
		/// </summary>
		public double PrintableSizeScaleX
		{
			get
			{
				return _printableSizeScaleX;
			}
			set
			{
				double temp = value;

				// Scale is a percentage in both unit modes, so it is clamped without inch
				// conversion.
				if (temp < SIZE_MIN || SIZE_MAX < temp)
				{
					temp = Math.Min(temp, SIZE_MAX);
					temp = Math.Max(temp, SIZE_MIN);
				}

				if(temp == this._printableSizeScaleX)
				{
					SendPropertyChanged("PrintableSizeScaleX");
					return;
				}

				// Setting the horizontal scale also sets the vertical one, keeping the design
				// proportional. The PrintableSizeScaleY setter is bypassed, so its own notice is
				// not raised.
				_printableSizeScaleY = _printableSizeScaleX = temp;

                OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
                this.CirculationMax = CalcCirculationMax();
                SendPropertyChanged("Circulation", "Value", "PrintableSizeScaleX");
                // ItemWidth receives the scale percentage, not a length.
                ProcessWindowViewModel.GetInstance().ItemWidth = temp;
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);

                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemWidth", "ItemHeight");
			}
		}

		/// <summary>
		/// 原稿サイズの倍率縦
		/// </summary>
		public double PrintableSizeScaleY
		{
			get
			{
				return _printableSizeScaleY;
			}
			set
			{
				// The vertical scale is stored without clamping or recalculating offsets; only the
				// process window is told to redraw.
				_printableSizeScaleY = value;
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemHeight");
	        }
		}


		/// <summary>
		/// 左オフセット
		/// </summary>
		public double PositionLeft
		{
			get
			{
				return _positionLeft;
			}
			set
			{
				// In inch mode, 20 in is first clamped to about 18.905 in, then multiplied by
				// 25.4, which gives 480.2 mm.
				double temp = value;
				if(value < POSX_MIN || POSX_MAX < value)
				{
					temp = Math.Min(value, (_isInch ? POSX_MAX / inchNum : POSX_MAX));
					temp = Math.Max(temp, (_isInch ? POSX_MIN / inchNum : POSX_MIN));
					SendPropertyChanged("PositionLeft");
				}


				if (_isInch)
				{
					temp *= inchNum;
				}

				// An unchanged offset re-raises its notice, so a control that showed out-of-range
				// input reloads the stored value.
				if(_positionLeft == temp)
				{
					SendPropertyChanged("PositionLeft");
					return;
				}

				// The second clamp catches inch input that passes the millimetre test but
				// overflows after conversion: 100 in is not clamped above, becomes 2540 mm, and is
				// clamped here to 480.2.
				if(temp < POSX_MIN || POSX_MAX < temp)
				{
					temp = Math.Min(temp, POSX_MAX);
					temp = Math.Max(temp, POSX_MIN);
				}
				
				// Moving the left offset changes how many copies fit, so the count and offsets are
				// recalculated and pushed to the process window.
				_positionLeft = temp;
                OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
                this.CirculationMax = CalcCirculationMax();
                SendPropertyChanged("Circulation", "Value", "PositionLeft");
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations");
			}
		}


		/// <summary>
		/// 上オフセット
		/// </summary>
		public double PositionTop
		{
			get
			{
				return _positionTop;
			}
			set
			{
				double temp = value;
                // The top offset follows the left offset's steps. For example, 500 in passes the
                // first test, becomes 12700 mm, and is clamped below to 10000.
                if (value < POSY_MIN || POSY_MAX < value)
				{
					temp = Math.Min(value, (_isInch ? POSY_MAX / inchNum : POSY_MAX));
					temp = Math.Max(temp, (_isInch ? POSY_MIN / inchNum : POSY_MIN));

				}

				if (_isInch)
				{
					temp *= inchNum;
				}

				if(_positionTop == temp)
				{
					SendPropertyChanged("PositionTop");
					return;
				}

				if(temp < POSY_MIN || POSY_MAX < temp)
				{
					temp = Math.Min(temp, POSY_MAX);
					temp = Math.Max(temp, POSY_MIN);
				}
				_positionTop = temp;
				// The count and offsets are recalculated for the new top offset, as in the left
				// offset setter.
				OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
				this.CirculationMax = CalcCirculationMax();
				SendPropertyChanged("Circulation", "Value", "PositionTop");
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemWidth", "ItemHeight");
			}
		}


		/// <summary>
		/// 回数
		/// </summary>
		public int Circulation
		{
			get
			{
				return _circulation;
			}
			set
			{
				// Re-entering the current count only refreshes the bound count and Value.
				if (this._circulation == value)
				{
					this.SendPropertyChanged("Circulation", "Value");
					return;
				}

                // temp starts as the requested count, and CalculateOffsetCoords may lower it.
                // Asking for 10 when 6 are left stores 6 and sets CirculationMax to 6; asking for
                // fewer than the result leaves CirculationMax as it was.
                int temp = value;
                OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref temp, ref _offsetCoords);
				this.CirculationMax = value > temp ? temp : this.CirculationMax;
				_circulation = temp;

				SendPropertyChanged("Circulation", "Value");
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemWidth", "ItemHeight");
			}
		}

		/// <summary>
		/// 回数の上限
		/// </summary>
		public int CirculationMax
		{
			get
			{
				return this._circulationMax;
			}
			set
			{
				// A notice is raised only when the maximum really changes.
				if(this._circulationMax == value)
				{
					return;
				}

				this._circulationMax = value;
				SendPropertyChanged("CirculationMax");
			}
		}

		/// <summary>
		/// クリース幅
		/// </summary>
		public double Gulf
		{
			get
			{
				return this._gulf;
			}
			set
			{
				// The gap is converted to millimetres in inch mode but is not clamped or rounded.
				double temp = value;
				if (_isInch)
				{
					temp *= inchNum;
				}
				
				if(this._gulf == temp)
				{
					return;
				}
                // The chained assignment stores the gap here and in the process window at once.
                // Its "Gulf" notice is raised only on the process window, not on this object.
                ProcessWindowViewModel.GetInstance().Gulf = _gulf = temp;
                OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
                this.CirculationMax = CalcCirculationMax();
                SendPropertyChanged("Circulation", "Value");
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemWidth", "ItemHeight", "Gulf");
			}
		}

		/// <summary>
		/// 鏡像かどうか
		/// </summary>
		public bool IsMirror
		{
			get
			{
				return _isMirror;
			}
			set
			{
				// Mirroring does not change the offsets, so only redraw notices go to the process
				// window.
				_isMirror = value;
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("Circulations", "ItemWidth", "ItemHeight", "IsMirror", "Mirror");
			}
		}

		/// <summary>
		/// オーバープリント回数
		/// </summary>
		public StringTableStructure OverPrint
		{
			get
			{
				return _overPrint;
			}
			set
			{
				// Any entry is stored, even an equal one, and the notice is always raised.
				_overPrint = value;
				SendPropertyChanged("OverPrint");
			}
		}


		/// <summary>
		/// オーバプリント後原点に戻る？
		/// </summary>
		public bool IsBackToOriginAfterPrint
		{
			get
			{
				return _isBackToOriginAfterPrint;
			}
			set
			{
				// No change notice is raised; the flag is read only when building the DEVMODE and
				// when saving.
				_isBackToOriginAfterPrint = value;
			}
		}

		/// <summary>
		/// 送り幅
		/// </summary>
		public StringTableStructure PageIntervalID
		{
			get
			{
				return _pageIntervalID;
			}
			set
			{
				_pageIntervalID = value;
				SendPropertyChanged("PageIntervalID");
			}
		}

		/// <summary>
		/// メディアタイプ
		/// </summary>
		public StringTableStructure MediaTypeID
		{
			get
			{
				return _mediaTypeID;
			}
			set
			{
                // The media is stored before the ink list is rebuilt. _inkModeID must already be
                // set, since its key is read to keep the current mode if the new list still offers
                // it.
                _mediaTypeID = value;
                DynamicChangeInkMode(int.Parse(_mediaTypeID.Key), _inkModeID.Key);

				SendPropertyChanged("MediaTypeID", "InkModeIDs", "InkModeID");
            }
		}



        /// <summary>
        /// インクモード
        /// <remarks>映写出力プリンタ以外では、"白"と"しみこまないフィルム"は利用できない</remarks>
        /// </summary>
		public StringTableStructure InkModeID
		{
			get
			{
				return _inkModeID;
			}
			set
			{
                // The print mode list is replaced when the media changes; the combo box then
                // hands back no selection for a moment, which is not a print mode.
                if (_inkModeID == value || value == null)
                {
                    return;
                }
                _inkModeID = value;
                // Only ink mode "0" allows bidirectional printing; any other mode disables it and
                // switches it off.
                if (_inkModeID.Key == "0")
                {
                    IsEnableBidirection = true;
                }
                else
                {
                    IsEnableBidirection = false;
                    IsBidirection = false;
                }
				SendPropertyChanged("InkModeID", "InkModeImage", "IsBidirection", "IsEnableBidirection");
                // The copies are rebuilt with the current count and offsets so the process window
                // reflects the new ink mode.
                ProcessWindowViewModel.GetInstance().CreateCirculations(_circulation, _offsetCoords);
                ProcessWindowViewModel.GetInstance().SendPropertyChanged("SheetSize", "Circulations");
			}
		}


		/// <summary>
		/// インクモードイメージ
		/// </summary>
		public string InkModeImage
		{
			get
			{
				// The image is looked up by the current ink mode key; First throws if the image
				// table lacks that key. The setter discards its value.
				return InkModeIDImages.Where(x => x.Key == _inkModeID.Key).First().Value;
			}
			set
			{

			}
		}


		/// <summary>
		/// オーバープリントリスト
		/// </summary>
		public StringTableHolder OverPrints { get; set; }

		/// <summary>
		/// 乾燥時間
		/// </summary>
		public StringTableStructure DryTimeID
		{
			get
			{
				return this._dryTimeID;
			}
			set
			{
				// An equal entry is ignored without a notice.
				if(this._dryTimeID == value)
				{
					return;
				}

				this._dryTimeID = value;

				SendPropertyChanged("DryTimeID");
			}
		}

        /// <summary>
        /// 相対位置移動時に双方向印字を使用できるなら、true、できないならfalseにセットする
        /// </summary>
        public bool IsEnableBidirection { get; set; }

        /// <summary>
        /// 双方向印刷をしているか
        /// </summary>
        public bool IsBidirection { get; set; }

		/// <summary>
		/// 送り幅リスト
		/// </summary>
        public StringTableHolder PageIntervalIDs { get; private set; }

		/// <summary>
		/// メディアタイプリスト
		/// </summary>
        public StringTableHolder MediaTypeIDs { get; private set; }

		/// <summary>
		/// インクモードリスト
		/// </summary>
        public StringTableHolder InkModeIDs { get; private set; }

		/// <summary>
		/// インクモードイメージリスト
		/// </summary>
        public StringTableHolder InkModeIDImages { get; private set; }

		/// <summary>
		/// 乾燥時間リスト
		/// </summary>
		public StringTableHolder DryTimes { get; private set; }

		/// <summary>
		/// カラーをPrinterCommander30の指定ビット形式に変換する
		/// </summary>
		/// <param name="color">カラー</param>
		/// <returns>PrinterCommander30の仕様のDWORD型の整数</returns>
		private RGBCOLOR_EVLEBEX ColorToInt(Color color, short isSpot)
		{
			// Despite its name, this builds an RGB struct. isSpot goes into enableFlag: the cut
			// colour passes 0 and the special colours pass 1.
			RGBCOLOR_EVLEBEX rgb_color = new RGBCOLOR_EVLEBEX();
			rgb_color.colorRed = color.R;
			rgb_color.colorGreen = color.G;
			rgb_color.colorBlue = color.B;
			rgb_color.enableFlag = isSpot;

			return rgb_color;
		}

		/// <summary>
		/// プライベートDEVMODEを取得する
		/// </summary>
		/// <returns></returns>
		public BN20DEVMODE GetPrivateDevmode(PrinterSettings ps , ref OutputRawDataModel datamodel)
		{
			// The method starts from the DEVMODE already held by the printer settings and
			// overwrites only the fields below, in millimetre-based units.
			BN20DEVMODE devmode = DevmodeUtility.GetPrivateDevmode<BN20DEVMODE>(ps);

            // The cut colour comes from the custom colour named "CutContour"; First throws if no
            // entry has that name.
            devmode.lCutColor = ColorToInt((CustomColorInfoHolder.Instance.Where(y => y.Name == "CutContour").First() as CustomColorInfo).OutputColor, 0);

			//出力部数（固定値）1部
			devmode.outputCount = 1;
			//メディアサイズ（使用しない）
			devmode.mediaSizeID = 0;
            
            //印刷する幅
            devmode.UserDefinedX = System.Convert.ToInt32(_printableAreaWidth * 10);
			//印刷する深さ
			devmode.UserDefinedY = System.Convert.ToInt32(_printableAreaHeight * 10);

			//メディアタイプ
			devmode.mediaTypeID = short.Parse(MediaTypeID.Key);
			//インクモード
			devmode.inkModeID = short.Parse(InkModeID.Key);

			//プリント、カットの原点に戻るかどうか
			devmode.isBackToOriginAfterPrint = _isBackToOriginAfterPrint ? _true : _false;

			//プリント、カットの回数
			devmode.overPrintCount =  short.Parse(OverPrint.Key);
			//送り幅
			devmode.pageIntervalID =  short.Parse(PageIntervalID.Key);

			//鏡像かどうか
			devmode.isMirror = _isMirror ? _true : _false;
			//乾燥時間
			devmode.WaitTimeForDry = short.Parse(DryTimeID.Key);
            // Special colours are written only when the ink mode is not "0".
            if (InkModeID.Key == "0")
            {
                // 特色なし
                devmode.enableSpecialColor = 0;
            }
            else
            {
                // 特色あり
                devmode.enableSpecialColor = 1;

                // The mapping is by position: entries 0 to 12 become special colours 0 to 12, and
                // entries 13 to 22 become the silver depths 10 to 100. The holder needs at least
                // 23 entries, and reordering it changes which colour goes where.
                devmode.lSpecialColor0 = this.ColorToInt(CustomColorInfoHolder.Instance[0].OutputColor, 1);
                devmode.lSpecialColor1 = this.ColorToInt(CustomColorInfoHolder.Instance[1].OutputColor, 1);
                devmode.lSpecialColor2 = this.ColorToInt(CustomColorInfoHolder.Instance[2].OutputColor, 1);
                devmode.lSpecialColor3 = this.ColorToInt(CustomColorInfoHolder.Instance[3].OutputColor, 1);
                devmode.lSpecialColor4 = this.ColorToInt(CustomColorInfoHolder.Instance[4].OutputColor, 1);
                devmode.lSpecialColor5 = this.ColorToInt(CustomColorInfoHolder.Instance[5].OutputColor, 1);
                devmode.lSpecialColor6 = this.ColorToInt(CustomColorInfoHolder.Instance[6].OutputColor, 1);
                devmode.lSpecialColor7 = this.ColorToInt(CustomColorInfoHolder.Instance[7].OutputColor, 1);
                devmode.lSpecialColor8 = this.ColorToInt(CustomColorInfoHolder.Instance[8].OutputColor, 1);
                devmode.lSpecialColor9 = this.ColorToInt(CustomColorInfoHolder.Instance[9].OutputColor, 1);
                devmode.lSpecialColor10 = this.ColorToInt(CustomColorInfoHolder.Instance[10].OutputColor, 1);
                devmode.lSpecialColor11 = this.ColorToInt(CustomColorInfoHolder.Instance[11].OutputColor, 1);
                devmode.lSpecialColor12 = this.ColorToInt(CustomColorInfoHolder.Instance[12].OutputColor, 1);

                devmode.lSilverWithDepth10 = this.ColorToInt(CustomColorInfoHolder.Instance[13].OutputColor, 1);
                devmode.lSilverWithDepth20 = this.ColorToInt(CustomColorInfoHolder.Instance[14].OutputColor, 1);
                devmode.lSilverWithDepth30 = this.ColorToInt(CustomColorInfoHolder.Instance[15].OutputColor, 1);
                devmode.lSilverWithDepth40 = this.ColorToInt(CustomColorInfoHolder.Instance[16].OutputColor, 1);
                devmode.lSilverWithDepth50 = this.ColorToInt(CustomColorInfoHolder.Instance[17].OutputColor, 1);
                devmode.lSilverWithDepth60 = this.ColorToInt(CustomColorInfoHolder.Instance[18].OutputColor, 1);
                devmode.lSilverWithDepth70 = this.ColorToInt(CustomColorInfoHolder.Instance[19].OutputColor, 1);
                devmode.lSilverWithDepth80 = this.ColorToInt(CustomColorInfoHolder.Instance[20].OutputColor, 1);
                devmode.lSilverWithDepth90 = this.ColorToInt(CustomColorInfoHolder.Instance[21].OutputColor, 1);
                devmode.lSilverWithDepth100 = this.ColorToInt(CustomColorInfoHolder.Instance[22].OutputColor, 1);       
            }

            // The four CMYK special colour fields are zeroed in every ink mode.
            devmode.specialColorCMYK0 = 0;
            devmode.specialColorCMYK1 = 0;
            devmode.specialColorCMYK2 = 0;
            devmode.specialColorCMYK3 = 0;
            
            devmode.printerInkType = (short)UseMetalicInkUtility.GetInkModeState();

            // The direction is 1 for bidirectional printing and 0 otherwise. IsBidirection can be
            // true only while the ink mode is "0".
            devmode.printDirectionID = IsBidirection ? (short)1 : (short)0;

			return devmode;
		}

		/// <summary>
		/// The design id is static, which lets the field-initialiser lambdas read it, since such
		/// lambdas cannot touch instance members. Constructing another instance replaces it for
		/// every instance.
		/// </summary>
		private static int _designID;
		/// <summary>
		/// The offset list is rewritten through ref by each offset calculation and handed to the
		/// process window; the OffsetCoords property exposes the same list.
		/// </summary>
		private List<Point> _offsetCoords;
		#region ProcCommands
		private ICommand _saveSettings;
		/// <summary>
		/// If EnableSaveSettings is false, a run only sets it back to true and saves nothing, so
		/// exactly one save is skipped. Otherwise it writes every setting back to the layout
		/// records of the first product linked to the design.
		/// </summary>
		private Action<object> _executeAction = x =>
		{
			var vm = x as PrintandCutProcessViewModel;
            if (!vm.EnableSaveSettings)
            {
                vm.EnableSaveSettings = true;
                return;
            }
			// 紐づいている先頭の製版をパラメータで更新
			var designs = DataPool.DataPool.Instance.ProjectProperties.Where(project => project.Design == _designID).Select(y => y.Products);
			// First throws if no project has this design or the first match has no products; this
			// is the same lookup that Init uses.
			var id = designs.First().First();
			var proc = Process.Get(id).First();
			ProductLayoutProperty productlayout = DataPool.DataPool.Instance.ProductLayoutProperties.FindProperty(proc.LayoutPropertyId);
			productlayout.Scale = new System.Windows.Size(vm.PrintableSizeScaleX, vm.PrintableSizeScaleY);
			productlayout.Size = new System.Windows.Size(vm.PrintableAreaWidth, vm.PrintableAreaHeight);
			// The one mirror flag is written to both axes.
			productlayout.IsHorizontalMirror = productlayout.IsVerticalMirror = vm.IsMirror;
			productlayout.Origin = new System.Windows.Point(vm.PositionLeft, vm.PositionTop);
			productlayout.Circulation = vm.Circulation;
			productlayout.Gulf = vm.Gulf;

			// The print-and-cut record shares the layout property id with the product layout
			// above.
			var printandCutlayout = DataPool.DataPool.Instance.PrintAndCutLayoutProperties.FindProperty(proc.LayoutPropertyId);
			printandCutlayout.PageIntervalID = int.Parse(vm.PageIntervalID.Key);
			printandCutlayout.InkModeID = int.Parse(vm.InkModeID.Key);
			printandCutlayout.MediaTypeID = int.Parse(vm.MediaTypeID.Key);
			printandCutlayout.OverPrint = int.Parse(vm.OverPrint.Key);
			printandCutlayout.IsBackToOriginAfterPrint = vm.IsBackToOriginAfterPrint;
			printandCutlayout.DryTimeID = int.Parse(vm.DryTimeID.Key);
		};
		#endregion

		#region GetDesignAreaCommands
		private ICommand _getDesignArea;
		private Action<object> _getdesignAreaAction = x =>
		{
			var vm = x as PrintandCutProcessViewModel;
			// The setters take the unit shown; the design area is in millimetres.
			double unit = vm.IsInchUnit ? inchNum : 1.0;
			vm.PrintableAreaWidth = GalvaVan.ViewModel.MasterDesignViewModel.GetInstance().SheetSize.Width / unit;
			vm.PrintableAreaHeight = GalvaVan.ViewModel.MasterDesignViewModel.GetInstance().SheetSize.Height / unit;
		};
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PrintandCutProcessViewModel(int designID)
		{
			// The design id must be set before Init, which looks up the layout records by it.
			_designID = designID;
            this.EnableSaveSettings = true;
            OverPrints = new StringTableHolder("PrintandCutOverPrint");
            PageIntervalIDs = new StringTableHolder("PrintandCutOverPrintPageGap");
            InkModeIDImages = new StringTableHolder("PrintandCutPrintModeImage");
			DryTimes = new StringTableHolder("PrintandCutDryTimes");
			// The standard media list is used when metallic ink is in use or the ink state is
			// CMYKW; otherwise the Pig list is used. Inside the else branch, !IsUse() is always
			// true.
			if (UseMetalicInkUtility.IsUse())
			{
				MediaTypeIDs = new StringTableHolder("PrintandCutMediaType");
			}
			else
			{
				if (!UseMetalicInkUtility.IsUse() && UseMetalicInkUtility.InkModeState == (int)GalvaVan.Parameters.Parameter.InkMode.CMYKW)
				{
					MediaTypeIDs = new StringTableHolder("PrintandCutMediaType");
				}
				else
				{
					MediaTypeIDs = new StringTableHolder("PrintandCutMediaTypePig");
				}
			}
			
			// Init looks up the saved keys in the lists built above, so it must run after them.
			Init();
		}

		/// <summary>
		/// メディアに対応したインクモードを再生成する
		/// </summary>
		/// <param name="id"></param>
		private void DynamicChangeInkMode(int id, string inkModeId)
		{
			// Coated film media gets its own ink mode list; every other media uses the general
			// one.
			if (id == (int)Parameters.Parameter.MediaType.coated_film)
			{
				InkModeIDs = new StringTableHolder("PrintandCutPrintModeFilm");
			}
			else
			{
				InkModeIDs = new StringTableHolder("PrintandCutPrintMode");
			}

			// Where never returns null, so the count alone decides. A mode missing from the new
			// list falls back to "0", and First below throws if "0" is absent too.
			if (InkModeIDs.Where(x => x.Key == inkModeId) == null || InkModeIDs.Where(x => x.Key == inkModeId).Count() <= 0)
			{
				inkModeId = "0";
			}

			// Assigning through the InkModeID setter also updates the bidirection flags and
			// redraws the copies.
			InkModeID = InkModeIDs.Where(x => x.Key == inkModeId).First();
		}

		/// <summary>
		/// 印刷領域を決定するための情報を指定する
		/// </summary>
		private void Init()
		{

			// The unit preference is read once here; later changes reach the model only through
			// IsInchUnit.
			_isInch = DataPool.DataPool.Instance.Preference.IsUnitInch;

			var procids = DataPool.DataPool.Instance.ProjectProperties.Where(project => project.Design == _designID).Select(y => y.Products);
            var productlayoutproperty = DataPool.DataPool.Instance.ProductLayoutProperties.FindProperty(Process.Get(procids.First().First()).First().LayoutPropertyId);
			// The fields are filled directly, bypassing the setters, so this raises no notices and
			// sends no process-window updates. Scale, offsets and gap are taken as saved, without
			// clamping.
			_printableSizeScaleX = productlayoutproperty.Scale.Width;
			_printableSizeScaleY = productlayoutproperty.Scale.Height;
			_isMirror = productlayoutproperty.IsHorizontalMirror;
			_positionLeft = productlayoutproperty.Origin.X;
			_positionTop = productlayoutproperty.Origin.Y;
			_circulation = productlayoutproperty.Circulation;
			_gulf = productlayoutproperty.Gulf;

			var printandCutlayout = DataPool.DataPool.Instance.PrintAndCutLayoutProperties.FindProperty(Process.Get(procids.First().First()).First().LayoutPropertyId);
			_overPrint = OverPrints.Where(x => x.Key == printandCutlayout.OverPrint.ToString()).First();
			_pageIntervalID = PageIntervalIDs.Where(x => x.Key == printandCutlayout.PageIntervalID.ToString()).First();
			// The media is assigned before CheckWidth, which reads its key to choose a resolution.
			_mediaTypeID = MediaTypeIDs.Where(x => x.Key == printandCutlayout.MediaTypeID.ToString()).First();
			_dryTimeID = DryTimes.Where(x => x.Key == printandCutlayout.DryTimeID.ToString()).First();
			// The saved width is rounded, aligned and clamped again, so a stored width can come
			// back slightly wider.
			_printableAreaWidth = CheckWidth(productlayoutproperty.Size.Width);
			_printableAreaHeight = CheckHeight(productlayoutproperty.Size.Height);
			_isBackToOriginAfterPrint = printandCutlayout.IsBackToOriginAfterPrint;

			_offsetCoords = new List<Point>();

            //まず制限付きのエリアを求める
            Rect areabound = XElementUtility.CalcuateMultiXBoundary(MasterDesignDataModel.GetInstance().ShapesDocument);

            // The design size runs from the origin to the far edges of the bound. A bound at Left
            // 10 with Width 100 gives a width of 110.
            this._designSize = new Rect(new Point(0, 0), new Size(areabound.Width + areabound.Left, areabound.Height + areabound.Top));

			// The first offsets are calculated from the saved copy count, which may be lowered
			// here.
			OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref _circulation, ref _offsetCoords);
			this.CirculationMax = CalcCirculationMax();

			// インクモードが金銀対応対象ならば
			if (UseMetalicInkUtility.IsUse())
			{
				// With metallic ink, the saved ink mode is restored through the InkModeID setter.
				// Without it, mode "0" is set directly and the saved mode is ignored.
				DynamicChangeInkMode(printandCutlayout.MediaTypeID, printandCutlayout.InkModeID.ToString());
			}
			else
			{
				// 金銀非対応ならば
				InkModeIDs = new StringTableHolder("PrintandCutPrintMode");
				_inkModeID = this.InkModeIDs.Where(x => x.Key == "0").First();
			}
            // Bidirectional printing always starts off. It is allowed only when ink mode "0" is
            // active, overriding the flags the InkModeID setter may have set above.
            this.IsBidirection = false;
            this.IsEnableBidirection = _inkModeID.Key == "0";
		}


		/// <summary>
		/// 回数の最大値を計算する
		/// </summary>
		private int CalcCirculationMax()
		{
			// 99 is the requested ceiling; the returned value is whatever count
			// CalculateOffsetCoords leaves from it.
			int tempLimit = 99;
			OutputCirculationUtility.CalculateOffsetCoords(new Point(_printableAreaWidth, _printableAreaHeight), new Point(this._designSize.Width * _printableSizeScaleX / 100, this._designSize.Height * _printableSizeScaleY / 100), new Point(_positionLeft, _positionTop), _gulf, ref tempLimit, ref _offsetCoords);
			return tempLimit;
		}



		/// <summary>
		/// 左オフセットの上限値取得
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public double GetMaximunPositionLeft(double val)
		{
			// The value is capped at the sheet width minus the scaled design width, and never goes
			// below 0. For a 300 mm sheet and a 200 mm design at 50, the limit is 200, so 250
			// becomes 200; a design wider than the sheet gives 0.
			double maximun = val;

			// 原稿サイズ×原稿サイズの倍率の分、値を少なくする
			if (maximun > _printableAreaWidth - (_designSize.Width * _printableSizeScaleX / 100))
			{
				maximun = _printableAreaWidth - (_designSize.Width * _printableSizeScaleX / 100);
			}

			return Math.Max(maximun, 0);
		}

		/// <summary>
		/// 上オフセットの上限値取得
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public double GetMaximunPositionTop(double val)
		{
			// The top limit works the same way with heights and the vertical scale.
			double maximun = val;

			// 原稿サイズ×原稿サイズの倍率の分、値を少なくする
			if (maximun > _printableAreaHeight - (_designSize.Height * _printableSizeScaleY / 100))
			{
				maximun = _printableAreaHeight - (_designSize.Height * _printableSizeScaleY / 100);
			}

			return Math.Max(maximun, 0);
		}

		/// <summary>
		/// 設定を保存するデリゲートの呼び出し
		/// </summary>
		public ICommand SaveSettings
		{
			get
			{
				// The command is created once, on first read; its can-execute test always returns
				// true.
				if(_saveSettings != null)
				{
					return _saveSettings;
				}

				_saveSettings = new SaveSettingsCommand(_executeAction, y => { return true; });
				
				return _saveSettings;
			}
		}

        /// <summary>
        /// When this is false, the next run of the save command only resets it to true.
        /// </summary>
        public bool EnableSaveSettings { get; set; }

		/// <summary>
		/// This starting value is replaced whenever CalcCoefficient runs.
		/// </summary>
		private double coefficient = 100 / InputValueUtility.INCH;
		/// <summary>
		/// OutputRawDataを作る
		/// </summary>
		/// <returns></returns>
		public OutputRawDataModel CreateOutputRawDataModel()
		{
			// The model gets the reciprocal of the coefficient: a coefficient of 20 gives 0.05.
			// Building the model also regenerates the custom colour table as a side effect.
			OutputRawDataModel model = new OutputRawDataModel(1/coefficient);

			// カスタムカラーをテーブルに格納する
			CustomColorConverter.GenerateCustomColorTable();

			return model;
		}

		public double Coefficient
		{
			get
			{
				return coefficient;
			}
		}

		public void CalcCoefficient(double printer_settings_wiidth)
		{
			// The ratio of the printer's width to the sheet width: 4200 over 210 mm gives 20.
			// After CheckWidth the sheet width is at least 25.4, so the divisor is not zero.
			this.coefficient = printer_settings_wiidth / this.PrintableAreaWidth;
		}

		public List<System.Windows.Point> OffsetCoords
		{
			get
			{
				return this._offsetCoords;
			}
			set
			{
				this._offsetCoords = value;
			}
		}
		/// <summary>
		/// Millimetres per inch. It is static so the static-context lambdas and initialisers can
		/// use it.
		/// </summary>
		private static double inchNum = 25.4;

        public bool IsMetalicUse
        {
            get
            {
                // The metallic state is read afresh on each get, and the setter ignores its value.
                return UseMetalicInkUtility.IsUse();
            }
            set
            {
                // NOP;
            }
        }

        public int InkModeIDNumber
        {
            get
            {
                // The ink mode key is parsed on each read and throws if it is not numeric.
                return int.Parse(_inkModeID.Key);
            }
            set
            {
                // nop
            }
        }

		#region GetDesignAreaCommnds
		public ICommand GetDesignArea
		{
			get
			{
				if(_getDesignArea != null)
				{
					return _getDesignArea;
				}

				// Like SaveSettings, this command is built once, on first read, and can always
				// execute.
				_getDesignArea = new GetDesignAreaCommand(_getdesignAreaAction, y => { return true; });

				return _getDesignArea;
			}
		}
		#endregion
	}
}
