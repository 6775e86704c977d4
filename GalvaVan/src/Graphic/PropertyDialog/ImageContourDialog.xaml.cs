/*
 * Previews a black-and-white version of the first selected document's image, lets the user move a
 * threshold slider and trace outlines, and on OK registers the outlines between the undo-history
 * calls. On first display, OnContentRendered has the view model compute a threshold and a
 * monochrome source. It then sizes the preview, builds the binary image and draws the canvas.
 * PreviewScale and PreviewOrigin are shared by every preview builder, so CalcPreviewFactors must
 * run before MakePreviewImage or MakePreviewContours. UpdatePreview rebuilds the canvas from the
 * cached BinaryImage and Contours each time the slider, a checkbox or the Contour button changes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using GalvaVan.Utilities;
using DataPool;
using System.Windows.Threading;
using GalvaVan.States;

namespace GalvaVan.Graphic.PropertyDialog
{
	public partial class ImageContourDialog : Window
	{
		#region プロパティ

		/// <summary>
		/// プレビュー用2値画像
		/// </summary>
		private Image BinaryImage;

		/// <summary>
		/// プレビュー表示起点
		/// </summary>
		private Point PreviewOrigin = new Point(0.0, 0.0);

		/// <summary>
		/// プレビュー表示倍率
		/// </summary>
		private double PreviewScale = 1.0;

		/// <summary>
		/// 輪郭候補
		/// </summary>
		private List<System.Windows.Shapes.Path> Contours = new List<System.Windows.Shapes.Path>();

		#endregion // プロパティ

		public ImageContourDialog()
		{
			this.InitializeComponent();

			// ViewModel設定用チェック
			if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1)
			{
				// With nothing selected no view model is set; OnContentRendered then closes the
				// dialog, since a window closed here could not be shown.
				MessageBox.Show("ImageContourDialog Error!");
				return;
			}

			// ViewModel
			this.DataContext = new ImageContourViewModel(
				MasterDesignViewModel.GetInstance().SelectedDocument[0]);

			// ダイアログ操作オブジェクト登録
			ActivateDialogState.SetActivityWindow(this);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);

			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			if (vm == null)
			{
				this.Close();
				return;
			}
			// UpdatePreview reads these flags, so both the image and any outlines are shown on
			// first display.
			vm.ShowImage = true;
			vm.ShowContours = true;

			// 閾値算出
			vm.CalcBinaryThreshold();

			// 2値化
			vm.BinaryImage = null;

			// モノクロ画像作成
			if (!vm.CreateMonotoneSource())
			{
				// Without a monochrome source there is nothing to binarize, so the dialog closes
				// before any preview is built.
				this.Close();
				return;
			}

			// プレビュー倍率等の算出
			this.CalcPreviewFactors();

			// 2値画像取得
			this.MakePreviewImage();

			// プレビューを更新
			this.UpdatePreview();
		}

		#region プレビュー更新関連

		/// <summary>
		/// 倍率・プレビュー表示起点計算
		/// </summary>
		private void CalcPreviewFactors()
		{
			// プレビュー画像サイズ計算
			// 5pix増しで余裕を持たせる
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			// ActualWidth and ActualHeight are only meaningful after layout, which is why this
			// runs from OnContentRendered. Ten pixels are removed to leave a 5-pixel margin on
			// each side.
			Size previewsize = new Size(imgcntr_canvas_preview.ActualWidth - 10, imgcntr_canvas_preview.ActualHeight - 10);
			Size imagesize = new Size(vm.OriginalPixelSize.Width, vm.OriginalPixelSize.Height);

			// プレビュー倍率
			PreviewScale = Math.Min(
				previewsize.Width / imagesize.Width,	// 横長の場合
				previewsize.Height / imagesize.Height);	// 縦長の場合

			// プレビュー表示位置計算
			double canvaswidth = previewsize.Width;
			double canvasheight = previewsize.Height;
			double previewwidth = imagesize.Width * PreviewScale;
			double previewheight = imagesize.Height * PreviewScale;

			// For a 410x310 canvas and an 800x400 image, the area is 400x300 and the scale is
			// min(0.5, 0.75) = 0.5. The preview is then 400x200, and the origin is ((400-400)/2+5,
			// (300-200)/2+5) = (5, 55), centering the image with the margin added back.
			PreviewOrigin = new Point(
				(canvaswidth - previewwidth) / 2.0 + 5, // 原点はプレビュー領域の0に当たる 5pix増しで余裕を持たせる
				(canvasheight - previewheight) / 2.0 + 5);
		}

		/// <summary>
		/// 2値画像取得
		/// </summary>
		private void MakePreviewImage()
		{
			// 2値画像取得
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			if (!vm.MakeBinaryImage())
			{
				this.Close();
			}

			// プレビュー用倍率調整
			Size imagesize = new Size(vm.OriginalPixelSize.Width, vm.OriginalPixelSize.Height);

			// プレビュー更新用
			this.BinaryImage = null; // ２回目も初期化しなければ問題が起きる。
			// A fresh Image element is built on every threshold change and the old one is dropped;
			// UpdatePreview clears the canvas before adding the new one.
			this.BinaryImage = new Image();
			this.BinaryImage.Source = vm.BinaryImage;
			// Sizing by PreviewScale with Uniform stretch makes the image fill exactly the area
			// computed in CalcPreviewFactors.
			this.BinaryImage.Width = imagesize.Width * PreviewScale;
			this.BinaryImage.Height = imagesize.Height * PreviewScale;
			this.BinaryImage.Stretch = Stretch.Uniform;
			Canvas.SetLeft(this.BinaryImage, this.PreviewOrigin.X);
			Canvas.SetTop(this.BinaryImage, this.PreviewOrigin.Y);

			// The Image element now holds the bitmap through Source, so the view model's reference
			// can be cleared without losing the preview.
			vm.BinaryImage = null; // GIFのストリームオープンが解除されない件対応
		}

		/// <summary>
		/// 輪郭候補作成
		/// </summary>
		private void MakePreviewContours()
		{
			// 取得した輪郭データからパス作成
			Contours.Clear();
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			foreach (PathFigure pfigure in vm.Contours)
			{
				Path path = new Path();
				PathGeometry geometry = new PathGeometry();
				geometry.Figures.Add(pfigure);

				// 座標合わせ
				PathGeometry tpgeometry = geometry.Clone();
				path.Data = tpgeometry;
				path.Stroke = System.Windows.Media.Brushes.DeepSkyBlue;
				path.StrokeThickness = 1;

				// Left/Top
				Canvas.SetLeft(path, this.PreviewOrigin.X);
				Canvas.SetTop(path, this.PreviewOrigin.Y);

				// 倍率変更
				ScaleTransform transeScale = new ScaleTransform();
				transeScale.CenterX = 0;
				transeScale.CenterY = 0;
				// Outlines arrive in monotone-image pixel coordinates; this factor maps them to
				// original pixels, then to preview pixels. For example, original width 800,
				// monotone width 400 and PreviewScale 0.5 give ScaleX = 0.5 × 800 / 400 = 1.0.
				// Being a render transform, it scales the 1-pixel stroke as well.
				transeScale.ScaleX = this.PreviewScale * vm.OriginalPixelSize.Width / vm.MonotonePixelSize.Width;
				transeScale.ScaleY = this.PreviewScale * vm.OriginalPixelSize.Height / vm.MonotonePixelSize.Height;
				path.RenderTransform = transeScale;

				Contours.Add(path);
			}
		}

		/// <summary>
		/// プレビュー更新
		/// </summary>
		private void UpdatePreview()
		{
			// キャンバスをクリア
			this.imgcntr_canvas_preview.Children.Clear();

			// 表示設定にしたがってアイテム追加
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			// The canvas is emptied first because a WPF element can have only one parent, and
			// adding the same BinaryImage or paths again without clearing would fail.
			if (vm.ShowImage && this.BinaryImage != null)
			{
				this.imgcntr_canvas_preview.Children.Add(this.BinaryImage);
			}

			if (vm.ShowContours && this.Contours != null)
			{
				foreach (Path contour in this.Contours)
				{
					this.imgcntr_canvas_preview.Children.Add(contour);
				}
			}
		}

		#endregion // プレビュー更新関連

		#region コントロールイベントハンドラ

		/// <summary>
		/// 輪郭抽出ボタン動作
		/// </summary>
		private void imgcntr_bt_contour_Click(object sender, RoutedEventArgs e)
		{
			// 輪郭検出
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;
			// If detection fails, the previous outlines and the preview stay as they are.
			if (!vm.DetectImageContour())
			{
				return;
			}

			// 輪郭候補作成
			this.MakePreviewContours();

			// プレビューを更新
			this.UpdatePreview();
		}

		/// <summary>
		/// 画像の表示チェックボックス
		/// </summary>
		private void imgcntr_check_show_image_Click(object sender, RoutedEventArgs e)
		{
			// Rebuilds the canvas from the cached image and outlines without recomputing either.
			this.UpdatePreview();
		}

		/// <summary>
		/// パスの表示チェックボックス
		/// </summary>
		private void imgcntr_check_show_contour_Click(object sender, RoutedEventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// 2値化密度動作
		/// </summary>
		private void imgcntr_slider_density_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// BinaryImage is null until OnContentRendered builds the first preview, so value
			// changes arriving earlier are ignored. Only the binary image is remade here; the
			// outlines shown stay from the last Contour click until it is pressed again.
			if (this.BinaryImage == null)
			{
				return;
			}
			(this.DataContext as ImageContourViewModel).BinaryThreshold = this.imgcntr_slider_density.Value;

			// プレビュー画像作成
			this.MakePreviewImage();

			// プレビューを更新
			this.UpdatePreview();
		}

		/// <summary>
		/// OKボタン動作
		/// </summary>
		private void imgcntr_bt_ok_Click(object sender, RoutedEventArgs e)
		{
			// UNDOのヒストリを1回分戻します。
			MasterDesignDataModel.GetInstance().SetPreviousDocument();

			// 実行
			ImageContourViewModel vm = this.DataContext as ImageContourViewModel;

			// カーソル変更（輪郭検出ボタンの処理速度向上中対策）
			this.Cursor = System.Windows.Input.Cursors.Wait;
			// Wait cursor covers registration, which may be slow; null restores the inherited
			// cursor. The outlines are traced at the threshold the slider shows now, whether or not
			// the Contour button previewed them.
			vm.DetectImageContour();
			vm.RegisterContours();
			this.Cursor = null; // null は親の設定を引き継ぐように指定

			// Close runs Window_Closed, which clears the active dialog registration before the
			// undo list transitions.
			this.Close();

			// UNDO/REDO
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

			// 画像解放
			this.BinaryImage.Source = null;
			// Releases the view model's monochrome image; the binary preview was already detached
			// from the Image element above.
			vm.MonotoneImageDispose();
		}

		/// <summary>
		/// キャンセルボタン動作
		/// </summary>
		private void imgcntr_bt_cancel_Click(object sender, RoutedEventArgs e)
		{
			// Cancel registers nothing and leaves the undo history alone; it only closes the
			// dialog and releases the preview and monochrome images.
			this.Close();

			// 画像解放
			this.BinaryImage.Source = null;
			(this.DataContext as ImageContourViewModel).MonotoneImageDispose();
		}

		/// <summary>
		/// ウインドウクローズ時の動作
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			// ダイアログ操作状態解除
			ActivateDialogState.ClearActivityWindow();
		}

		#endregion // コントロールイベントハンドラ
	}
}
