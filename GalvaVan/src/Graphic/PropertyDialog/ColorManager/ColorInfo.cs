/*
 * Holds one editable color for the color settings dialog as alpha, red, green and blue bytes, plus
 * integer hue, saturation, brightness and luminance, an Offset and a StopPoint. Each setter stores
 * a new value and raises PropertyChanged with its own name, and does nothing when the value is
 * unchanged. SetColor loads the bytes from a Color and derives hue, saturation and luminance
 * through ColorUtility.RgbToHsl. GenerateColor rebuilds a Color from the four bytes alone, and
 * CloneInfo uses both to copy an instance.
 */
using System;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows;
using GalvaVan.Utilities;

namespace GalvaVan.Graphic.PropertyDialog.ColorManager
{
	/// <summary>
	/// Color構造体の代わりの色情報 カラー設定ダイアログ専用手抜き
	/// </summary>
	public class ColorInfo : INotifyPropertyChanged
	{
		#region プロパティ
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// インターフェース INotifyPropertyChanged
		/// </summary>
		/// <param name="propName">制御プロパティ名</param>
		public void OnPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}

		/// <summary>
		/// Sends a separate event for each name, in the order given; a call with a single string
		/// binds to the string overload above instead.
		/// </summary>
		public void OnPropertyChanged(params string[] propNames)
		{
			if (PropertyChanged != null)
			{
				foreach (string propName in propNames)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propName));
				}
			}
		}

		#endregion

		#region メンバ

		/// <summary>
		/// Starts opaque, but the constructor's call to SetColor replaces it with the given color's
		/// alpha.
		/// </summary>
		private Byte _alpha = 0xff;
		public Byte Alpha
		{
			get { return _alpha; }
			set
			{
				if (value == _alpha) return;
				_alpha = value;
				OnPropertyChanged("Alpha");
			}
		}

		private Byte _red;
		public Byte Red
		{
			get { return _red; }
			set
			{
				if (value == _red) return;
				_red = value;
				OnPropertyChanged("Red");
			}
		}

		private Byte _green;
		public Byte Green
		{
			get { return _green; }
			set
			{
				if (value == _green) return;
				_green = value;
				OnPropertyChanged("Green");
			}
		}

		private Byte _blue;
		public Byte Blue
		{
			get { return _blue; }
			set
			{
				if (value == _blue) return;
				_blue = value;
				OnPropertyChanged("Blue");
			}
		}

		private int _hue;
		public int Hue
		{
			get { return _hue; }
			set
			{
				if (value == _hue) return;
				_hue = value;
				OnPropertyChanged("Hue");
			}
		}

		private int _saturation;
		public int Saturation
		{
			get { return _saturation; }
			set
			{
				if (value == _saturation) return;
				_saturation = value;
				OnPropertyChanged("Saturation");
			}
		}

		/// <summary>
		/// Nothing in this class computes Brightness; it changes only through this setter,
		/// including the call CloneInfo makes.
		/// </summary>
		private int _brightness;
		public int Brightness
		{
			get { return _brightness; }
			set
			{
				if (value == _brightness) return;
				_brightness = value;
				OnPropertyChanged("Brightness");
			}
		}

		private int _luminance;
		public int Luminance
		{
			get { return _luminance; }
			set
			{
				if (value == _luminance) return;
				_luminance = value;
				OnPropertyChanged("Luminance");
			}
		}

		private double _offset;
		public double Offset
		{
			get { return _offset; }
			set
			{
				if (value == _offset) return;
				_offset = value;
				OnPropertyChanged("Offset");
			}
		}

		private Point _stopPoint;
		public Point StopPoint
		{
			get { return _stopPoint; }
			set
			{
				if (value == _stopPoint) return;
				_stopPoint = value;
				OnPropertyChanged("StopPoint");
			}
		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ColorInfo(Color color)
		{
			SetColor(color);
		}

		/// <summary>
		/// 色取得
		/// </summary>
		public Color GenerateColor()
		{
			// Uses only the four bytes, so changing Hue, Saturation or Luminance has no effect on
			// the returned color.
			return Color.FromArgb(this._alpha, this._red, this._green, this._blue);
		}

		/// <summary>
		/// 色設定
		/// </summary>
		/// <param name="color">色</param>
		public void SetColor(Color color)
		{
			_alpha = color.A;
			_red = color.R;
			_green = color.G;
			_blue = color.B;
			// Writes the backing fields directly, so no PropertyChanged event fires for any of
			// these values; Brightness, Offset and StopPoint keep what they held.
			ColorUtility.RgbToHsl(color,  out _hue, out _saturation, out _luminance);
		}

		/// <summary>
		/// クローン
		/// </summary>
		public ColorInfo CloneInfo()
		{
			Color c = this.GenerateColor();
			// The new instance already derives hue, saturation and luminance from the same color,
			// so those setters change something only if this instance's values were set apart from
			// its RGB. Offset and StopPoint are not copied and start at their defaults.
			return new ColorInfo(c)
			{
				Hue = _hue,
				Saturation = _saturation,
				Brightness = _brightness,
				Luminance = _luminance,
			};
		}
	}
}
