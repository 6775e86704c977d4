/*
 * Drives a page that lists folders and projects and mirrors the list view's selection into the
 * view model's SelectedItems id list before running named commands from ProjectCommandsGovernor
 * (Open, OpenFolder, Duplicate, Move). The mouse handlers share the fields below. A left press
 * records dragStartPoint. A move past the system drag distance either starts a drag-and-drop of
 * the selected items, when over an Image, or starts rectangle selection, when over the
 * ScrollViewer background. Rectangle selection redraws rect_select while the button is held and,
 * on release, leave or drop, selects every item whose shape intersects it. A drop on a folder
 * stores DropFolder and runs Duplicate with Ctrl held, else Move.
 */
using GalvaVan.Collections;
using GalvaVan.ViewModel;
using GalvaVan.Commands;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalvaVan.ControlLibrary
{
	public partial class BrowsePage : UserControl
	{
		/// <summary>
		/// True from the start of a drag-and-drop or rectangle selection until it ends; while set,
		/// a left press neither moves dragStartPoint nor clears the selection.
		/// </summary>
		private bool isDragging = false;
		/// <summary>
		/// Set when a drag begins over the ScrollViewer background; cleared by RectDragSelect or by
		/// a drop.
		/// </summary>
		private bool isRectSelect = false;

		/// <summary>
		/// Both points are in this control's coordinates and are the opposite corners of the
		/// selection rectangle.
		/// </summary>
		private Point dragStartPoint;
		private Point currentPoint;
		/// <summary>
		/// Nearest FolderShape or ProjectShape_prn above the grabbed element; it is the drag source
		/// and its DataContext is the drag data.
		/// </summary>
		private FrameworkElement dragControl;
		private List<DragAdorner> dragAdorners;
		/// <summary>
		/// Snapshot of the selected items at drag start; DoDragDrop blocks until the drop, so
		/// PreviewDrop reads this list before it is cleared.
		/// </summary>
		private List<BrowserItemInfo> dragItems = new List<BrowserItemInfo>();

		public BrowsePage()
			: base()
		{
			InitializeComponent();

			// 図形ツールバーの場所を初期化
			GraphicToolbar.Instance.DesignPage = null;
			GraphicToolbar.Instance.Hide();
			GraphicToolbar.Instance.Topmost = false;
		}


		/// <summary>
		/// Does nothing unless a DataContext exists by now. It clears the stale selection, hands
		/// the four buttons to the view model, restores the saved sort and installs the button
		/// image callbacks.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();

			if (this.DataContext == null) return;

			(this.DataContext as BrowsePageViewModel).SelectedItems.Clear();

			(this.DataContext as BrowsePageViewModel)
				.InitializeButtonCommandBinding(new UIElement[] { bt_newprj, bt_newfolder, bt_duplicate, bt_delete });

			// Setting SelectedIndex raises cb_sort_SelectionChanged, which applies the sort and
			// writes the index back.
			cb_sort.SelectedIndex = (this.DataContext as BrowsePageViewModel).BrowserSortOptions.CurrnetIndex;
			(this.DataContext as BrowsePageViewModel).BrowserListView = lv_browser;
			this.SetButtonAction();
		}

		private void lv_folders_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			BrowsePageViewModel bvm = this.DataContext as BrowsePageViewModel;
			if (bvm == null)
				return;

			BrowserItemInfo info = lv_folders.SelectedItem as BrowserItemInfo;
			if (info == null)
				return;

			// Picking the folder already shown only clears the selection. This assumes
			// SelectedFolders holds at least one folder, as Last() throws on an empty sequence.
			if (info == bvm.SelectedFolders.Last())
			{
				lv_folders.SelectedIndex = -1;
				return;
			}

			bvm.SelectedItems.Clear();
			bvm.SelectedItems.Add(info.PropertyId);

			ExecutorCommand command = ProjectCommandsGovernor.GetInstance().FindCommand("OpenFolder");
			command.OnExecute(lv_folders, null);

			// Resetting lets the same folder be picked again; the handler re-entered by this reset
			// returns at the null check.
			lv_folders.SelectedIndex = -1;
		}

		/// <summary>
		/// A click on one item that is already in the view model's list collapses the list view's
		/// selection to that item. RedefinitionListViewItem then restores the others. Any other
		/// change is copied to the view model, and a single non-folder item also has its design
		/// pushed through SetDataModel.
		/// </summary>
		private void lv_browser_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			BrowsePageViewModel bvm = this.DataContext as BrowsePageViewModel;
			if (bvm == null)
				return;

			if (lv_browser.SelectedItems.Count == 1)
			{
				int id = (lv_browser.SelectedItems[0] as BrowserItemInfo).PropertyId;
				// A non-empty match means the clicked id was already part of the stored selection.
				IEnumerable<int> list = bvm.SelectedItems.Where(x => x == id);
				if (list.Count() > 0)
				{
					int any = list.ElementAt(0);
					RedefinitionListViewItem(bvm, any);
					return;
				}
				else
				{
					if (!(lv_browser.SelectedItems[0] as BrowserItemInfo).IsFolderInfo)
						this.SetDataModel(id);
				}
			}

			RedefinitionSelectedItem(bvm);
		}

		/// <summary>
		/// Makes the double-clicked item the only selection and runs OpenFolder for a folder or
		/// Open otherwise, passing lv_browser as sender. The list is cleared before the null check,
		/// so with nothing selected it stays empty.
		/// </summary>
		private void lv_browser_ItemDoubleClick(object sender, RoutedEventArgs e)
		{
			BrowsePageViewModel bvm = this.DataContext as BrowsePageViewModel;
			if (bvm == null) return;

			bvm.SelectedItems.Clear();
			BrowserItemInfo info = this.lv_browser.SelectedItem as BrowserItemInfo;
			if (info == null) return;

			bvm.SelectedItems.Add(info.PropertyId);

			ExecutorCommand command = ProjectCommandsGovernor.GetInstance().FindCommand(info.IsFolderInfo ? "OpenFolder" : "Open");
			if (command == null) return;

			sender = lv_browser;
			command.OnExecute(sender, null);

			lv_folders.SelectedIndex = -1;
		}

		/// <summary>
		/// Rewrites the id list from the list view's current selection, in its order.
		/// </summary>
		private void RedefinitionSelectedItem(BrowsePageViewModel vm)
		{
			vm.SelectedItems.Clear();
			foreach (object item in lv_browser.SelectedItems)
			{
				BrowserItemInfo info = item as BrowserItemInfo;
				vm.SelectedItems.Add(info.PropertyId);
			}
		}

		/// <summary>
		/// With Ctrl held, the clicked id is dropped from the view model list and the list view is
		/// left alone. Otherwise the other stored ids are selected again. Example: stored {3,5,7},
		/// click 5; the list shows {5}, then items 3 and 7 are added back.
		/// </summary>
		private void RedefinitionListViewItem(BrowsePageViewModel vm, int id)
		{
			if (KeyInputUtility.IsCtrlDown())
			{
				// ctrlキーが押されている場合は、アイテム選択の解除
				if (vm.SelectedItems.Contains(id))
				{
					vm.SelectedItems.Remove(id);
					return;
				}
			}

			// Items are collected first because each Add below raises lv_browser_SelectionChanged,
			// which rewrites vm.SelectedItems while it would still be enumerated.
			List<BrowserItemInfo> list = new List<BrowserItemInfo>();
			foreach (int i in vm.SelectedItems)
			{
				// Ids with no item in BrowserItems are skipped, and items already selected are not
				// added twice.
				IEnumerable<BrowserItemInfo> all = vm.BrowserItems.Where(x => x.PropertyId == i);

				if (all.Count() > 0 && !lv_browser.SelectedItems.Contains(all.ElementAt(0)))
					list.Add(all.ElementAt(0));
			}

			foreach (BrowserItemInfo info in list)
				lv_browser.SelectedItems.Add(info);
		}

		/// <summary>
		/// Reuses an open DesignPageViewModel tab whose DesignID matches; otherwise it builds one
		/// that is not added to TabPageViewModels here. Either way it calls SendShapesDocument.
		/// </summary>
		private void SetDataModel(int id)
		{
			IEnumerable<BasePageViewModel> all = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel);
			IEnumerable<BasePageViewModel> all2 = all.Where(x => (x as DesignPageViewModel).DesignID == id);
			DesignPageViewModel dvm = null;

			if (all2.Count() > 0)
				dvm = all2.First() as DesignPageViewModel;
			else
				dvm = new DesignPageViewModel(id);

			dvm.SendShapesDocument();
		}

		private void cb_sort_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			BrowserSortInfo info = cb_sort.SelectedItem as BrowserSortInfo;
			if (info == null)
				return;

			this.SortBrowserItems(info.SortBy, info.SortDirection);

			if (!(sender is ComboBox))
				return;

			// Only a ComboBox sender stores the index; an index above the option count is stored
			// as 0.
			int index = (sender as ComboBox).SelectedIndex;
			if (index > (this.DataContext as BrowsePageViewModel).BrowserSortOptions.Count)
				index = 0;
			(this.DataContext as BrowsePageViewModel).BrowserSortOptions.CurrnetIndex = index;
		}

		/// <summary>
		/// Replaces any earlier sort, so exactly one key applies. sortBy must name a property of
		/// the items in the default view over lv_browser.ItemsSource.
		/// </summary>
		private void SortBrowserItems(string sortBy, ListSortDirection direction)
		{
			ICollectionView dataView = CollectionViewSource.GetDefaultView(lv_browser.ItemsSource);

			dataView.SortDescriptions.Clear();
			SortDescription sd = new SortDescription(sortBy, direction);
			dataView.SortDescriptions.Add(sd);
			dataView.Refresh();
		}

		/// <summary>
		/// Base of the button image URIs; the file names are appended in SetDuplicateEnable and
		/// SetDeleteEnable.
		/// </summary>
		private static string imagePath = "pack://application:,,,/GalsaVio;component/BrowsePage/Images/";

		/// <summary>
		/// A press outside every item's bounding box clears the selection, so a background drag
		/// starts from nothing selected. Items with no ItemShape are skipped.
		/// </summary>
		private void lv_browser_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!isDragging)
			{
				dragStartPoint = e.GetPosition(this);
				currentPoint = e.GetPosition(this);

				//該当のアイテムが選択されているか
				bool isSelect = false;
				foreach (BrowserItemInfo info in this.lv_browser.Items)
				{
					UIElement ctrl = info.ItemShape;
					if (ctrl == null)
						continue;

					//ドラッグ開始位置座標の取得
					Point ctrlPosition = ctrl.TranslatePoint(new Point(0, 0), this);
					Rect ctrlRectangle = new Rect(ctrlPosition, ctrl.RenderSize);

					//位置を比べて、該当の構成要素内であるか確認
					if (ctrlRectangle.Contains(dragStartPoint))
					{
						//プロジェクトの選択をチェック
						isSelect = true;
						break;
					}
				}

				if (!isSelect)
				{
					lv_browser.SelectedItems.Clear();
				}
			}
		}

		/// <summary>
		/// Once the pointer moves beyond the system minimum drag distance on either axis, the
		/// element under it picks the gesture. Example: with a threshold of 4, a start of (100,100)
		/// and a move to (103,106), the Y difference of 6 starts it. During rectangle selection
		/// this returns early, and lv_browser_PreviewMouseMove keeps the rectangle growing.
		/// </summary>
		private void gr_browser_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Released)
				return;


			// 矩形選択
			//==========================================================================
			if (this.isRectSelect)
				return;

			Point pnt = e.GetPosition(this);
			Vector diff = pnt - dragStartPoint;

			if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
			{
				if (e.OriginalSource is Image)
				{
					this.DragDropBrowserItem(e);
					return;
				}
				else if (e.OriginalSource is ScrollViewer)
				{
					this.isRectSelect = true;
					this.isDragging = true;
					return;
				}
				else
				{
					return;
				}
			}
		}

		private void lv_browser_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Released)
				return;

			// 矩形選択
			//==========================================================================
			if (this.isRectSelect)
			{
				this.currentPoint = e.GetPosition(this);
				this.UpdateSelectRect();
			}
		}

		/// <summary>
		/// This, rect_select_MouseLeftButtonUp, OnMouseLeftButtonUp and OnMouseLeave all end a
		/// rectangle selection; RectDragSelect ignores them otherwise.
		/// </summary>
		private void lv_browser_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			Point pnt = e.GetPosition(this);
			RectDragSelect(pnt);
		}

		private void rect_select_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Point pnt = e.GetPosition(this);
			RectDragSelect(pnt);
		}

		//マウスリリースイベント
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			Point pnt = e.GetPosition(this);
			RectDragSelect(pnt);
		}

		//マウスリーブのイベントメソッド
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);

			Point pnt = e.GetPosition(this);
			// On leave, the selection is made from the rectangle last drawn, since currentPoint
			// was last set while moving.
			RectDragSelect(pnt);
		}

		/// <summary>
		/// Selects the intersecting items, hides the rectangle and clears both flags.
		/// </summary>
		private void RectDragSelect(Point pnt)
		{
			if (this.isRectSelect)
			{
				// 矩形内のアイテムを選択状態にする
				//=================================

				// 判定用の矩形を定義し、部品群の交差／包摂判定を行う
				this.SelectItemAtRect();
				this.ClearSelectRect();

				this.isRectSelect = false;
				this.isDragging = false;
			}
		}

		private void DragDropBrowserItem(MouseEventArgs e)
		{
			// ドラッグ＆ドロップ
			//==========================================================
			FrameworkElement element = e.OriginalSource as FrameworkElement;

			// Walks up the logical Parent chain from the hit element to the nearest FolderShape or
			// ProjectShape_prn, stopping at an element with no parent.
			while (!(element is FolderShape) && !(element is ProjectShape_prn))
			{
				if (element.Parent == null)
				{
					break;
				}

				element = element.Parent as FrameworkElement;
			}

			dragControl = element;

			if (dragControl == null)
				return;

			// The drag proceeds only when the grabbed shape is bound to a BrowserItemInfo.
			if (!(dragControl.DataContext is BrowserItemInfo))
				return;

			dragItems.Clear();
			foreach (BrowserItemInfo item in this.lv_browser.SelectedItems)
			{
				dragItems.Add(item);
			}

			dragAdorners = new List<DragAdorner>();

			// Each adorner offset is the item's position relative to the grabbed element. For
			// example, a cursor at (10,5) inside the grabbed element and at (10,-45) relative to
			// another item gives (0,50), so that ghost stays 50 below the one under the cursor,
			// as the item lies below the grabbed one.
			Point nowPosition = e.GetPosition(e.OriginalSource as IInputElement);

			foreach (BrowserItemInfo info in dragItems)
			{
				ListViewItem item = this.lv_browser.ItemContainerGenerator.ContainerFromItem(info) as ListViewItem;
				Point originalPosition = nowPosition;
				Point itemPosition = e.GetPosition(item);
				originalPosition.Offset(-itemPosition.X, -itemPosition.Y);

				DragAdorner adorner = new DragAdorner(this, item, 0.4, originalPosition);
				dragAdorners.Add(adorner);
				AdornerLayer.GetAdornerLayer(this).Add(adorner);
			}

			// ドラッグ操作の前処理
			isDragging = true;

			try
			{
				//	ドラッグ操作の開始
				DragDrop.DoDragDrop(dragControl, dragControl.DataContext, DragDropEffects.Copy | DragDropEffects.Move);
			}
			catch (NotSupportedException ex)
			{
				// A NotSupportedException is written to the console, and the cleanup below still
				// runs.
				Console.WriteLine(ex.Message);
			}

			// ドラッグ操作の後始末
			dragItems.Clear();

			// Adornerの削除を行う
			for (int i = 0; i < dragAdorners.Count; i++)
			{
				AdornerLayer.GetAdornerLayer(this).Remove(dragAdorners[i]);
			}

			dragControl = null;

			isDragging = false;
		}

		/// <summary>
		/// During rectangle selection it only extends the rectangle. Otherwise it moves every
		/// adorner to the cursor and refuses the drop unless the element under the pointer is bound
		/// to a folder item.
		/// </summary>
		private void gr_browser_PreviewDragOver(object sender, DragEventArgs e)
		{
			if (isRectSelect)
			{
				this.currentPoint = e.GetPosition(this);
				this.UpdateSelectRect();
				return;
			}
			if (dragAdorners != null)
			{
				foreach (DragAdorner adorner in dragAdorners)
				{
					adorner.LeftOffSet = e.GetPosition(this).X;
					adorner.TopOffSet = e.GetPosition(this).Y;
				}
			}

			BrowserItemInfo itemInfo = ((FrameworkElement)e.OriginalSource).DataContext as BrowserItemInfo;

			if (itemInfo == null || !itemInfo.IsFolderInfo)
			{
				e.Effects = DragDropEffects.None;
				e.Handled = true;
				return;
			}
		}

		/// <summary>
		/// A drop is ignored unless the target is a folder other than the current folder and not
		/// itself among the dragged items. The dragged ids then become the selection and the
		/// command receives lv_browser as sender.
		/// </summary>
		private void gr_browser_PreviewDrop(object sender, DragEventArgs e)
		{
			if (isRectSelect)
			{
				this.currentPoint = e.GetPosition(this);

				// 矩形内のアイテムを選択状態にする
				//=================================

				// 判定用の矩形を定義し、部品群の交差／包摂判定を行う
				this.SelectItemAtRect();
				this.ClearSelectRect();

				this.isRectSelect = false;
				this.isDragging = false;
				return;
			}
			BrowserItemInfo itemInfo = ((FrameworkElement)e.OriginalSource).DataContext as BrowserItemInfo;

			if (itemInfo == null || !itemInfo.IsFolderInfo)
				return;

			// BrowsePageViewModelで状態を保持する
			BrowsePageViewModel vm = MainWindowViewModel.GetInstance().BrowsePageViewModel;
			BrowserItemInfo info = vm.SelectedFolders.Last();
			if (itemInfo.PropertyId == info.PropertyId)
				return;
			// Nor can a dragged folder be dropped into itself.
			if (dragItems.Contains(itemInfo))
				return;

			vm.DropFolder = itemInfo.PropertyId;

			vm.SelectedItems.Clear();

			foreach (BrowserItemInfo item in dragItems)
				vm.SelectedItems.Add(item.PropertyId);

			// Ctrlキーをおしている状態が複製の命令となる
			bool isCopy = false;
			// Either Ctrl key counts; KeyStates is a flag set, so the Down bit is masked out.
			if ((Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) > 0 || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) > 0)
				isCopy = true;

			// ドロップ操作をトリガーとする
			ExecutorCommand command = ProjectCommandsGovernor.GetInstance().FindCommand(isCopy ? "Duplicate" : "Move");
			if (command == null)
				return;
			command.OnExecute(lv_browser, null);
		}

		/// <summary>
		/// Builds the rectangle from the two corners. Example: start (200,50), current (120,90)
		/// gives origin (120,50), size 80x40. Any item overlapping it even partly is selected,
		/// after the selection is cleared.
		/// </summary>
		private void SelectItemAtRect()
		{
			Rect rect = new Rect(new Point(Math.Min(dragStartPoint.X, currentPoint.X), Math.Min(dragStartPoint.Y, currentPoint.Y)),
				new Size(Math.Abs(dragStartPoint.X - currentPoint.X), Math.Abs(dragStartPoint.Y - currentPoint.Y)));

			lv_browser.SelectedItems.Clear();
			foreach (BrowserItemInfo info in this.lv_browser.Items)
			{
				UIElement ctrl = info.ItemShape;
				if (ctrl == null)
					continue;

				//ドラッグ開始位置座標の取得
				Point ctrlPosition = ctrl.TranslatePoint(new Point(0, 0), this);
				Rect ctrlRectangle = new Rect(ctrlPosition, ctrl.RenderSize);

				//位置を比べて、該当の構成要素内であるか確認
				if (ctrlRectangle.IntersectsWith(rect))
				{
					lv_browser.SelectedItems.Add(info);
				}
			}
		}

		/// <summary>
		/// Uses the same corner normalisation, placing rect_select through its left and top
		/// margins; stroke 2 makes it visible.
		/// </summary>
		private void UpdateSelectRect()
		{
			double left = Math.Min(dragStartPoint.X, currentPoint.X);
			double top = Math.Min(dragStartPoint.Y, currentPoint.Y);
			double width = Math.Abs(dragStartPoint.X - currentPoint.X);
			double height = Math.Abs(dragStartPoint.Y - currentPoint.Y);

			Thickness margin = rect_select.Margin;
			margin.Left = left;
			margin.Top = top;
			rect_select.Margin = margin;
			rect_select.Width = width;
			rect_select.Height = height;
			rect_select.StrokeThickness = 2;
		}

		/// <summary>
		/// Collapses the rectangle to 1x1 at the origin with no stroke, so nothing shows.
		/// </summary>
		private void ClearSelectRect()
		{
			rect_select.Margin = new Thickness(0);
			rect_select.Width = 1;
			rect_select.Height = 1;
			rect_select.StrokeThickness = 0;
		}

		#region 避難領域

		#region 子ビジュアル要素の取得

		// ビジュアルツリーの走査
		private void PrintVisualTree(int level, DependencyObject obj)
		{
			foreach (var child in GetVisualChildren(obj))
			{
				if (child is DependencyObject)
				{
					PrintVisualTree(level + 1, (DependencyObject)child);
				}
			}
		}

		/// <summary>
		/// Lazily yields the direct visual children; the count is read again on each step.
		/// </summary>
		private IEnumerable<object> GetVisualChildren(DependencyObject obj)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				yield return VisualTreeHelper.GetChild(obj, i);
			}
		}

		// 子の要素を探索するメソッド 
		private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
		{
			// 引数の親要素から表示ツリー上、繋がっている要素の数（ビジュアル要素の数） を取得し、ループ 
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);

				// 取得したビジュアル要素が指定した型と合っているかをチェック 
				if (child != null && child is childItem)
					return (childItem)child;
				else
				{
					// 取得したビジュアル要素が求めていた要素出なかった場合は、 
					// そのビジュアル要素を親として、さらに表示ツリーを探索する 
					childItem childOfChild = FindVisualChild<childItem>(child);

					if (childOfChild != null)
						return childOfChild;
				}
			}
			return null;
		}

		#endregion

		#region ボタンアクション
		/// <summary>
		/// Installs view model callbacks that swap the duplicate and delete button images.
		/// </summary>
		private void SetButtonAction()
		{
			this.SetDuplicateEnable();
			this.SetDeleteEnable();
		}

		private void SetDuplicateEnable()
		{
			BrowsePageViewModel vm = MainWindowViewModel.GetInstance().BrowsePageViewModel;
			// true gives duplicate.png and false duplicate_ignore.png. BeginInit and EndInit
			// bracket the setting of UriSource.
			vm.IsEnableDupicate = new Action<bool>(b =>
			{
				string uri = imagePath;
				if (b)
					uri = uri + "duplicate.png";
				else
					uri = uri + "duplicate_ignore.png";
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri(uri);
				bitmapImage.EndInit();
				this.bt_duplicate.ImageFilePath = bitmapImage;
			});
		}

		private void SetDeleteEnable()
		{
			BrowsePageViewModel vm = MainWindowViewModel.GetInstance().BrowsePageViewModel;
			// Same pattern with trash.png and trash_ignore.png on the delete button.
			vm.IsEnableDelete = new Action<bool>(b =>
			{
				string uri = imagePath;
				if (b)
					uri = uri + "trash.png";
				else
					uri = uri + "trash_ignore.png";
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri(uri);
				bitmapImage.EndInit();
				this.bt_delete.ImageFilePath = bitmapImage;
			});
		}
		#endregion

		#endregion
	}
}
