/*
 * Turns a placed image element into traced curve shapes. CreateMonotoneSource must run first,
 * because it records the pixel sizes and keeps a grayscale copy at most 300 pixels on its longer
 * side, and the other steps depend on these. MakeBinaryImage renders a black-and-white preview at
 * BinaryThreshold. DetectImageContour has the native adapter trace the file at thumbnail size into
 * Contours. RegisterContours scales each figure onto the element's size and position and adds it
 * to the design document.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using GraphicProcessorClr;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

namespace GalvaVan.ViewModel
{
	/// <summary>
	///     輪郭抽出
	/// </summary>
	public class ImageContourViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		#region 変数・定数

		/// <summary>
		/// Pixel size of the file as loaded; DetectImageContour divides by its width to get the
		/// thumbnail scale.
		/// </summary>
		public Size OriginalPixelSize;
		/// <summary>
		/// Size of the grayscale copy; RegisterContours divides the element's size by it to get
		/// design units per pixel.
		/// </summary>
		public Size MonotonePixelSize;
		private bool _showImage = true;
		private bool _showContours;
		/// <summary>
		/// Starts at 0.1 and is used both for the preview and for contour detection.
		/// </summary>
		private double _binaryThreshold = 0.1;
		private CImageContourAdapter Adapter;


		/// <summary>
		///    グレースケールイメージ
		/// </summary>
		private Bitmap SourceImage;

		
		/// <summary>
		///    色調整マトリックス
		/// </summary>
		private ImageAttributes _imgAttributes;

		/// <summary>
		///     二値化イメージ
		/// </summary>
		public BitmapSource BinaryImage;


		/// <summary>
		///     輪郭線
		/// </summary>
		public PathFigureCollection Contours;


		/// <summary>
		///     画像の素材
		/// </summary>
		protected XElement _xData;


		#endregion

		#region プロパティ



		/// <summary>
		///     イメージを表示するか
		/// </summary>
		public bool ShowImage
		{
			get { return _showImage; }
			set
			{
				if (value != _showImage)
				{
					_showImage = value;
					SendPropertyChanged("ShowImage");
				}
			}
		}

		/// <summary>
		///     輪郭を表示するか
		/// </summary>
		public bool ShowContours
		{
			get { return _showContours; }
			set
			{
				if (value != _showContours)
				{
					_showContours = value;
					SendPropertyChanged("ShowContours");
				}
			}
		}

		/// <summary>
		///     二値化の閾値ワーク
		/// </summary>
		public double BinaryThreshold
		{
			get { return _binaryThreshold; }
			set
			{
				if (value != _binaryThreshold)
				{
					_binaryThreshold = value;
					SendPropertyChanged("BinaryThreshold");
				}
			}
		}

		/// <summary>
		///     パス
		/// </summary>
		public string ImageFilePath { get; set; }

		#endregion

		#region コンストラクタ

		public ImageContourViewModel(XElement x)
		{
			if (x == null) return;
			_xData = x;
			// The folder path and the attribute are joined as plain strings, and
			// DetectImageContour needs the result to be absolute. With a null element nothing is
			// set, and _imgAttributes stays null, so MakeBinaryImage returns false.
			ImageFilePath = SpecialFolderUtility.UserImagesFolder() + _xData.GetAttribute("OriginalImagePath");
			CreateImageAttribute();
		}


		/// <summary>
		///    画像の属性を作成する
		/// </summary>
		private void CreateImageAttribute()
		{

			// Every output colour channel gets the same weighted sum of red, green and blue, so
			// drawing through it gives gray; alpha passes unchanged.
			float[][] colors = 
		{
			new float[] {0.298912f, 0.298912f, 0.298912f, 0, 0},
			new float[] {0.586611f, 0.586611f, 0.586611f, 0, 0},
			new float[] {0.114478f, 0.114478f, 0.114478f, 0, 0},
			new float[] {0, 0, 0, 1, 0},
			new float[] {0, 0, 0, 0, 1}
		};

			var colorMatrix = new ColorMatrix(colors);
			_imgAttributes = new ImageAttributes();
			_imgAttributes.SetColorMatrix(colorMatrix);
		}
		
		#endregion
		#region 高切メソッド

		/// <summary>
		///    モノクロ画像素材を作成
		/// </summary>
		/// <returns></returns>
		public bool CreateMonotoneSource()
		{
			try
			{
				Bitmap image = null;
				GCUtility.Collection(() => { image = (Bitmap)Image.FromFile(ImageFilePath); });
				OriginalPixelSize = new Size(image.Width, image.Height);

				int w, h;
				// Shrinks the longer side to 300 pixels and keeps the ratio with integer division:
				// 1200×800 becomes 300×200, and 800×1200 becomes 200×300. A square goes through
				// this branch, and images up to 300 pixels keep their size.
				if (image.Width >= image.Height &&image.Width > 300)
				{
					w = 300;
					h = w*image.Height/image.Width;
				}
				else if (image.Height > image.Width && image.Height > 300)
				{
					h = 300;
					w = h*image.Width/image.Height;
				}
				else
				{
					w = image.Width;
					h = image.Height;
				}
				Bitmap gray = null;
				GCUtility.Collection(() => { gray = (Bitmap) image.GetThumbnailImage(w, h, null, IntPtr.Zero); });
				ImageUtility.GrayScale(ref gray);
				image.Dispose();
				MonotonePixelSize = new Size(w, h);
				if(SourceImage != null)
					SourceImage.Dispose();
				GCUtility.Collection(() => { SourceImage = new Bitmap(gray,w,h); });
				ImageUtility.GrayScale(ref SourceImage);
				image.Dispose();
				gray.Dispose();
				return true;
			}
			catch (Exception e)
			{
				// Any failure, such as a missing file, is reported as false rather than thrown.
				return false;
			}
		}

		/// <summary>
		///    モノクロ画像素材の破棄
		/// </summary>
		public void MonotoneImageDispose()
		{
			// The reference stays set after disposal, so CreateMonotoneSource must run again
			// before MakeBinaryImage can succeed.
			if(SourceImage != null)
				SourceImage.Dispose();
			BinaryImage = null;
			Contours = null;
		}
		/// <summary>
		///     二値化画像を作成する
		/// </summary>
		/// <returns></returns>
		public bool MakeBinaryImage()
		{
			try
			{
				BinaryImage = null;
				// GDI+ sets each channel above the threshold to full and the rest to zero; the
				// gray source has equal channels, so the result is black and white.
				_imgAttributes.SetThreshold((float) BinaryThreshold);
				Bitmap monotone = null;
				GCUtility.Collection(() => { monotone = new Bitmap((int) MonotonePixelSize.Width, (int) MonotonePixelSize.Height); });
				Graphics monotoneGraphic = Graphics.FromImage(monotone);
				GCUtility.Collection(() => { monotoneGraphic.DrawImage(SourceImage, new Rectangle(0, 0, monotone.Width, monotone.Height),
				                          0, 0, SourceImage.Width, SourceImage.Height, GraphicsUnit.Pixel, _imgAttributes); });
				ImageUtility.GrayScale(ref monotone);
				monotoneGraphic.Dispose();
				BinaryImage = ToBitmapSource(monotone);
				monotone.Dispose();
				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}


		/// <summary>
		///    ADaptive閾値から初期白黒閾値を決める
		/// </summary>
		public void CalcBinaryThreshold()
		{
			// Sets a fixed 0.5 through the property, which notifies only when the value differs.
			BinaryThreshold = 0.5;
		}


		/// <summary>
		///     ビットマップに変換
		/// </summary>
		/// <param name="bitmap"></param>
		/// <returns></returns>
		private BitmapSource ToBitmapSource(Bitmap bitmap)
		{
			// GetHbitmap creates a GDI handle that is released once the BitmapSource is created.
			var hBitmap = bitmap.GetHbitmap();
			try
			{
				return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
				                                                                       BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				DeleteObject(hBitmap);
			}
		}

		/// <summary>
		/// Frees the GDI handle made by GetHbitmap; ToBitmapSource calls it in finally, so the
		/// handle is released even when conversion throws.
		/// </summary>
		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		///     輪郭線を検出
		/// </summary>
		public bool DetectImageContour()
		{
			if (Adapter == null)
				Adapter = new CImageContourAdapter();

			// The file is decoded again rather than the grayscale copy. The scale is thumbnail
			// width over original width, for example 300 / 1200 = 0.25, so contour coordinates
			// match MonotonePixelSize. Exceptions here are not caught.
			var img = new BitmapImage(new Uri(ImageFilePath, UriKind.Absolute)); ;
			img = img.CreateContourBitmapImage(MonotonePixelSize.Width/OriginalPixelSize.Width);
			Adapter.CreateSourceDib(ref img);
			Contours = new PathFigureCollection();
			return Adapter.DetectImageContour(BinaryThreshold,ref Contours);
		}
		#endregion
		#region プロパティ変更のイベント

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		public void SendPropertyChanged(params string[] propertyNames)
		{
			if (PropertyChanged != null)
				foreach (var n in propertyNames)
					PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(n));
		}

		public void RegisterContours()
		{

					if (Contours == null) return;
			
					if (Contours.Count <= 0 ) return;

					 Size orgsize = _xData.GetXElementWidthHeight();
			// Turns the element size into design units per thumbnail pixel: element width 150 over
			// 300 pixels gives 0.5.
			orgsize.Width = orgsize.Width/MonotonePixelSize.Width;
			orgsize.Height = orgsize.Height/MonotonePixelSize.Height;

					PathGeometry geometry = new PathGeometry();
					var t = new Stopwatch();
			t.Start();
					foreach (var f in Contours)
					{
						// The geometry holds only the current figure, so its Bounds corner is that
						// figure's own.
						geometry.Figures.Clear();
						geometry.Figures.Add(f);
						RegisterContour(geometry ,f,_xData.GetXElementRotateAngle(),_xData.GetXElementSkewAngle(),orgsize,geometry.Bounds.TopLeft , f.IsClosed);
					}
					// Figures go in through AddWithoutRegex, so the collection is rebuilt and
					// observers notified once, after the loop.
					MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
					MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");
					MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
			t.Stop();
			Console.WriteLine("ミリ秒単位の経過時間の合計 = {0}", t.ElapsedMilliseconds);
		}

		private void RegisterContour(PathGeometry geometry,PathFigure curve ,double rotate ,double skew,Size scale,Point topleft ,bool isClosed)
		{
			TransformGroup trs = new TransformGroup();
			// Moves the figure's corner to the origin and then scales pixels to design units.
			trs.Children.Add(new TranslateTransform(-topleft.X, -topleft.Y));
			trs.Children.Add(new ScaleTransform(scale.Width ,scale.Height));
			PathFigure figure = new PathFigure();
			figure.StartPoint = trs.Transform(curve.Clone().StartPoint);
			foreach (var segment in curve.Clone().Segments)
			{
				PolyBezierSegment pbs = new PolyBezierSegment();
				// Every segment is cast to PolyBezierSegment, and any other segment type throws
				// here.
				foreach (var p in ((PolyBezierSegment) segment).Points)
				{
					pbs.Points.Add(trs.Transform(p));
				}
				figure.Segments.Add(pbs);
			}
			geometry.Clear();
			geometry.Figures.Add(figure);
			Rect rect = geometry.Bounds;
			var result = GraphicCurveTool.Instance.PureCreateXElement(new Rect(), geometry.Figures, 0.5, false);
			Point tl = _xData.GetXElementTopLeft();
			// Scales the pixel corner and offsets it by the element corner: corner (40, 20), scale
			// 0.5 and element at (100, 50) give (120, 60).
			result.SetXElementTopLeft(new Point(topleft.X * scale.Width + tl.X, topleft.Y * scale.Height + tl.Y));
			result.SetXElementWidthHeight(rect.Width,rect.Height);
			result.SetXElementRotateAngle(rotate);
			result.SetXElementSkewAngle(skew);
			result.Elements("Curves").First().SetAttributeValue("IsClosed", isClosed);
			
			#region エッジカラーを黒くする
					var ee = result.Element("EdgeColors");
					// The edge is set to opaque black only when that attribute exists.
					if (ee != null && ee.Attribute("Color") != null)
					{
						XElementUtility.SetAttribute(ee.Attribute("Color"), "#FF000000");
					}
			#endregion
			//図形ドキュメントにコネクト
			MasterDesignDataModel.GetInstance().DesignDocument.AddWithoutRegex(result);
		}
	}

	/// <summary>
	///     輪郭抽出用の画像
	/// </summary>
	public static class ImageContourBitmapExtension
	{
		/// <summary>
		/// Decodes the image file again at scale times its pixel size (the size of the monotone
		/// thumbnail), fully loaded so the file is not held open.
		/// </summary>
		public static BitmapImage CreateContourBitmapImage(this BitmapImage source, double scale)
		{
			var result = new BitmapImage();
			result.BeginInit();
			result.UriSource = source.UriSource;
			result.CacheOption = BitmapCacheOption.OnLoad;
			// Max keeps each decode size at least 1 pixel: 1200 × 0.25 gives 300, while 3 × 0.1
			// rounds to 0 and becomes 1.
			result.DecodePixelWidth = Math.Max(1, (int)Math.Round(source.PixelWidth * scale));
			result.DecodePixelHeight = Math.Max(1, (int)Math.Round(source.PixelHeight * scale));
			result.EndInit();
			return result;
		}
	}
}
