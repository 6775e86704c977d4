/*
 * A WPF base control for drawn items whose DataContext is an XElement. It turns
 * dependency-property flags into selection adorners through SelectorUtility, and it redraws
 * through the virtual GenerateGraphicRender when the pen or render transform changes. On Loaded it
 * finds the "thumb" template part and hooks the transform. On Unloaded it drops its adorner.
 * Selection code marks the element's decorate flags and the view model's SelectedDocument list.
 * _prevPoint carries a sign-flipped top-left between a selecting click and its mouse-up, so that
 * only a later click that does not move the item switches the adorner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using GalvaVan.Utilities;
using GalvaVan.States;
using GalvaVan.ViewModel;
using GalvaVan.Thumbs;
using GalvaVan.Dictionary;

namespace GalvaVan.Graphic
{
	/// <summary>
	/// Base class for all graphics in R-Works. 
	/// </summary>
	public class Graphic : UserControl
	{
		/// <summary>
		/// The first four properties give explicit defaults (Visualization true, the others false).
		/// The properties made through Register below get the default of their type.
		/// </summary>
		public static readonly DependencyProperty ShowDecoratorProperty = System.Windows.DependencyProperty.Register("ShowDecorator", typeof(System.Boolean), typeof(Graphic), new System.Windows.FrameworkPropertyMetadata(false, new PropertyChangedCallback(ShowDecoratorProperty_Changed)));
		public static readonly DependencyProperty ShowEditDecoratorProperty = System.Windows.DependencyProperty.Register("ShowEditDecorator", typeof(System.Boolean), typeof(Graphic), new System.Windows.FrameworkPropertyMetadata(false, new PropertyChangedCallback(ShowEditDecoratorProperty_Changed)));
		public static readonly DependencyProperty LockingGraphicProperty = System.Windows.DependencyProperty.Register("LockingGraphic", typeof(System.Boolean), typeof(Graphic), new System.Windows.FrameworkPropertyMetadata(false, new PropertyChangedCallback(LockingGraphicProperty_Changed)));
		public static readonly DependencyProperty VisualizationProperty = System.Windows.DependencyProperty.Register("Visualization", typeof(System.Boolean), typeof(Graphic), new System.Windows.FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnVisualizationPropertyChanged)));
		/// <summary>
		/// The value of this property carries no meaning. Any change to it makes
		/// OnUpdateShowResizeAdornerTrigger call TransitionAdorner.
		/// </summary>
		public static readonly DependencyProperty ShowResizeAdornerTriggerProperty = Register<bool, Graphic>("ShowResizeAdornerTrigger", OnUpdateShowResizeAdornerTrigger);
		/// <summary>
		/// This property has no change callback, so setting it does not redraw the graphic.
		/// </summary>
		public static readonly DependencyProperty PenThicknessScaleProperty = Register<double, Graphic>("PenThicknessScale", null);
		public static readonly DependencyProperty PenColorProperty = Register<Color, Graphic>("PenColor", OnRenderPropertyChanged);
		public static readonly DependencyProperty PenThicknessProperty = Register<double, Graphic>("PenThickness", OnRenderPropertyChanged);

		/// <summary>
		/// Unloaded removes this adorner from the adorner layer and sets the field to null.
		/// </summary>
		public Adorner adorner;
		protected MoveThumb moveThumb;
		/// <summary>
		/// Holds the element's top-left at selection time. When a click newly selects the item, the
		/// value is negated. OnPreviewMouseLeftButtonUp compares it with the current top-left to
		/// tell a fresh selection from a repeat click.
		/// </summary>
		protected Point _prevPoint;
		public MoveThumb MoveThumb
		{
			get { return moveThumb; }
		}
		public Point PreviousPoint
		{
			set { _prevPoint = value; }
			get { return _prevPoint; }
		}

		public bool ShowDecorator
		{
			get { return (bool)GetValue(ShowDecoratorProperty); }
			set { SetValue(ShowDecoratorProperty, value); }
		}
		private static void ShowDecoratorProperty_Changed(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var graphicItem = (Graphic)d;
			var showDecorator = (bool)e.NewValue;

			// UpdateGraphic toggles the flag around an attribute change (points, line type): the
			// outline the move thumb draws is drawn again from the changed attributes.
			if (graphicItem.moveThumb != null) graphicItem.moveThumb.InvalidateVisual();
			// A true value shows the single, group or complex adorner that ShowFundamentalAdorner
			// chooses. A false value hides the adorner.
			if (showDecorator == true) graphicItem.ShowFundamentalAdorner();
			else graphicItem.HideAdorner();
		}

		public bool ShowEditDecorator
		{
			get { return (bool)GetValue(ShowEditDecoratorProperty); }
			set { SetValue(ShowEditDecoratorProperty, value); }
		}
		private static void ShowEditDecoratorProperty_Changed(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var graphicItem = (Graphic)d;
			var showEditDecorator = (bool)e.NewValue;

			if (showEditDecorator == true)
			{
				graphicItem.ShowEditAdorner();
				// The hook runs only after the edit adorner is shown. The base version does
				// nothing.
				graphicItem.RefineSelectedItems();
			}
			else graphicItem.HideEditAdorner();
		}

		public virtual void RefineSelectedItems()
		{
		}

		public bool LockingGraphic
		{
			get { return (bool)GetValue(LockingGraphicProperty); }
			set { SetValue(LockingGraphicProperty, value); }
		}
		/// <summary>
		/// Every change, in either direction, clears selection state. The element leaves
		/// SelectedDocument and loses both decorate flags. The enabled state then comes from the
		/// element's IsLocked attribute, not from e.NewValue.
		/// </summary>
		private static void LockingGraphicProperty_Changed(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var graphicItem = (Graphic)d;

			if (graphicItem == null) return;

			var element = graphicItem.DataContext as XElement;
			if (element == null) return;

			if (MasterDesignViewModel.GetInstance().SelectedDocument.Contains(element) == true)
				MasterDesignViewModel.GetInstance().SelectedDocument.Remove(element);

			if (XElementUtility.XParserBool(element, "IsDecorate") == true)
				XElementUtility.SetXElementIsDecorate(element, false);

			if (XElementUtility.XParserBool(element, "IsEditDecorate") == true)
				XElementUtility.SetXElementIsEditDecorate(element, false);

			var isLocked = XElementUtility.XParserBool(element, "IsLocked");
			// The graphic takes input only while it is visible and its element is not locked.
			graphicItem.IsEnabled = !isLocked && graphicItem.Visualization;
		}

		public bool Visualization
		{
			get { return (bool)GetValue(VisualizationProperty); }
			set { SetValue(VisualizationProperty, value); this.IsEnabled = value; }
		}

		/// <summary>
		/// Every kind of graphic takes its template (with the move thumb "thumb") and its bindings to
		/// the element from the Graphic style in Themes/Generic.xaml.
		/// </summary>
		static Graphic()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Graphic), new FrameworkPropertyMetadata(typeof(Graphic)));
		}

		public Graphic()
		{
			this.Loaded += Graphic_Loaded;
			this.Unloaded += DesignerItemDecorator_Unloaded;
		}

		private void Graphic_Loaded(object sender, RoutedEventArgs e)
		{
			// The template must already be applied. moveThumb stays null when the template has no
			// MoveThumb named "thumb".
			moveThumb = (this.Template.FindName("thumb", this)) as MoveThumb;

			// A vector graphic's thumb gets the inverse of the graphic's own transform. Any other
			// graphic has its thumb fit to its target bounds.
			if (SelectorUtility.Instance.IsVectorGraphic(this))
			{
				moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			}
			else if (moveThumb != null)
				moveThumb.SetTargetBound();

			// The thumb's inverse follows every change of the transform the XAML binds to the
			// element's scale, skew and rotation.
			if (!this.RenderTransform.IsFrozen)
			{
				// Removing the handler before adding it keeps one subscription when Loaded fires
				// again. A frozen transform cannot change, so it is not hooked.
				this.RenderTransform.Changed -= RenderTransform_Changed;
				this.RenderTransform.Changed += RenderTransform_Changed;
			}
			// This is the first render after the template is in place. Later renders follow
			// transform changes and pen changes.
			GenerateGraphicRender();

			SwitchHitTestDictionary.Instance.AddFunction(this);
		}

		private void RenderTransform_Changed(object sender, EventArgs e)
		{
			GenerateGraphicRender();
		}

		private void DesignerItemDecorator_Unloaded(object sender, RoutedEventArgs e)
		{
			if (adorner != null)
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				if (layer != null) layer.Remove(adorner);

				adorner = null;
			}
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			// Only a decorated graphic that has an adorner reacts to mouse-up.
			if ((adorner == null) || (ShowDecorator == false)) return;

			Point p = XElementUtility.GetXElementTopLeft(this.DataContext as XElement);

			// A repeat click, where the top-left equals _prevPoint, on the only selected item
			// switches the adorner. Example: selecting at (10,20) stores (-10,-20), so that
			// click's mouse-up does not match. A second click, with the item already decorated,
			// stores (10,20) without negating it, and its mouse-up matches.
			if (p == this._prevPoint &&
				 MasterDesignViewModel.GetInstance().SelectedDocument.Count == 1)
			{
				SelectorUtility.Instance.TransitionFundamentalAdorner(this);
			}

			// A repeat click on a group member acts on the group. An already decorated group has
			// its adorner forced to change. Otherwise the group is decorated.
			if (p == this._prevPoint && 
				 XElementUtility.IsGrouping(this.DataContext as XElement) == true)
			{
				XElement groupItem = XElementUtility.GetGroupElement(this.DataContext as XElement);
				if (null == groupItem) return;

				var isDecorated = XElementUtility.GetXElementIsDecorate(groupItem);
				if (isDecorated == true)
				{
					SelectorUtility.Instance.ForceChangeAdorner(groupItem);
				}
				else
				{
					XElementUtility.SetXElementIsDecorate(groupItem, true);
				}
			}
		}

		private void ShowFundamentalAdorner()
		{
			// When more than one item is selected and this element is not a Group, the complex
			// adorner is shown.
			var selectedCount = MasterDesignViewModel.GetInstance().SelectedDocument.Count;
			var listName = (this.DataContext as XElement).Name.LocalName;

			if (selectedCount > 1 && listName != "Group")
			{
				SelectorUtility.Instance.ShowComplexAdorner(this);
				return;
			}

			var skew_group = false;
			var rotate_group = false;
			var angle = XElementUtility.GetXElementRotateAngle(this.DataContext as XElement);
			// A negative angle is moved into 0–360, for example -90 becomes 270.
			if (angle < 0)
				angle += 360;

			// If any wrapped element is skewed, or is rotated differently from this one, the group
			// resize adorner is used. The loop stops at the first such element.
			foreach (var item in XElementUtility.GetGroupWrapedElments(this.DataContext as XElement))
			{
				var skew_angle = XElementUtility.GetXElementSkewAngle(item);
				if (skew_angle != 0)
				{
					skew_group = true;
					break;
				}
				// Member angles are normalized the same way, and 360 also becomes 0, so that -90,
				// 270 and 360/0 compare equal where they should.
				var comp_angle = XElementUtility.GetXElementRotateAngle(item);
				if (comp_angle < 0)
					comp_angle += 360;
				else if (comp_angle == 360)
					comp_angle = 0;
				if (comp_angle != angle)
				{
					rotate_group = true;
					break;
				}
			}
			if (skew_group || rotate_group)
				SelectorUtility.Instance.ShowGroupResizeAdorner(this);
			else
				SelectorUtility.Instance.ShowFundamentalAdorner(this);

			// A Group element becomes the only entry of GroupedGraphicUtility.GroupList.
			if (listName == "Group")
			{
				GroupedGraphicUtility.GroupList.Clear();
				GroupedGraphicUtility.GroupList.Add(this);
			}
		}

		private void HideAdorner()
		{
			SelectorUtility.Instance.HideAdorner(this);
		}

		private void ShowEditAdorner()
		{
			SelectorUtility.Instance.ShowEditAdorner(this);
		}

		private void HideEditAdorner()
		{
			SelectorUtility.Instance.HideEditAdorner(this);
		}

		protected void SelectGraphic()
		{
			// No selection happens while curves are being edited or while a curve or graphic is
			// being drawn.
			if (IsEditCurveMode())
				return;

			if (DrawCurvePanel.Instance.Drawing)
				return;

			if (DrawGraphicThumb.Instance.Drawing)
				return;

			var xml = DataContext as XElement;
			if (IsMultiSelectedMode() == true)
				SelectComplexGraphic(xml);
			else
				SelectSingleGraphic(xml);
		}

		private void SelectSingleGraphic(XElement xml)
		{
			// An item that is already decorated keeps _prevPoint unnegated. This makes its next
			// mouse-up count as a repeat click.
			_prevPoint = XElementUtility.GetXElementTopLeft(xml);
			if (this.ShowDecorator == false)
			{
				SelectorUtility.Instance.UnSelectedAllItems();
				MasterDesignViewModel.GetInstance().AddSelectedDocument(xml);
				XElementUtility.SetXElementIsDecorate(xml, true);

				// The point (0,0) negated is still equal to (0,0), so it is replaced by (-1,-1).
				// This keeps the selecting click's mouse-up from matching.
				if (_prevPoint.X == 0 && _prevPoint.Y == 0)
				{
					_prevPoint.X = -1;
					_prevPoint.Y = -1;
				}
				else
				{
					_prevPoint.X *= -1;
					_prevPoint.Y *= -1;
				}
				MasterDesignViewModel.GetInstance().SelectContextBar(xml);
			}
		}

		public void SelectComplexGraphic(XElement xml)
		{
			_prevPoint = XElementUtility.GetXElementTopLeft(xml);
			// Shift-clicks toggle the item in and out of the selection instead.
			if (KeyInputUtility.IsShiftDown() == true)
			{
				SetShiftGraphicView(xml);
				return;
			}

			// A group member decorates its group only when all of these hold: the group is not
			// decorated yet, at most one group element is selected, and the group's "int"
			// descendants equal the selected count in number.
			if (XElementUtility.IsGrouping(this.DataContext as XElement) == true)
			{
				XElement groupItem = XElementUtility.GetGroupElement(this.DataContext as XElement);
				if (null == groupItem) return;

				GroupedGraphicUtility.UnSelectGroupGraphic(groupItem);

				bool isDecorate = XElementUtility.GetXElementIsDecorate(groupItem);
				if (isDecorate == true) return;

				if (GroupedGraphicUtility.GetGroupElemnets().Count > 1) return;

				var descendetGraphics = groupItem.Descendants("int");
				if (descendetGraphics.Count() != MasterDesignViewModel.GetInstance().SelectedDocument.Count) return;

				XElementUtility.SetXElementIsDecorate(groupItem, true);
				// The value is negated so that this click's own mouse-up is not taken as a repeat
				// click.
				_prevPoint.X *= -1;
				_prevPoint.Y *= -1;
			}
		}

		public bool IsEditCurveMode()
		{
			var result = false;

			if (GraphicToolbarState.Current() == GraphicToolbarState.Mode.EditCurve)
				result = true;

			return result;
		}

		/// <summary>
		/// A shift-click on a decorated element that is not grouped undecorates it. A shift-click
		/// on a grouped element not yet in SelectedDocument first unselects its group's other
		/// members, then undecorates it. Every other case decorates the element. The view is then
		/// rebuilt as single or complex.
		/// </summary>
		public void SetShiftGraphicView(XElement xml)
		{
			MasterDesignViewModel viewModel = MasterDesignViewModel.GetInstance();
			MasterDesignDataModel.GetInstance().UnSelectedGroupDocument();

			var decorated = true;
			bool isDecorated = XElementUtility.GetXElementIsDecorate(xml);
			if (isDecorated == true &&
				XElementUtility.IsGrouping(xml) == false)
				decorated = false;

			if (XElementUtility.IsGrouping(xml) == true && 
				viewModel.SelectedDocument.Contains(xml) == false)
			{
				XElement groupElement = XElementUtility.GetGroupElement(xml);
				var groupXmls = XElementUtility.GetGroupWrapedElments(groupElement);
				// Matching items are gathered first and removed afterwards, so SelectedDocument is
				// not changed while it is being enumerated.
				var del = new List<XElement>();
				foreach (var item in viewModel.SelectedDocument)
				{
					if (groupXmls.Contains(item) == true)
					{
						XElementUtility.SetXElementIsDecorate(item, false);
						del.Add(item);
					}
				}
				foreach (var item in del)
				{
					viewModel.SelectedDocument.Remove(item);
				}
				decorated = false;
			}
			XElementUtility.SetXElementIsDecorate(xml, decorated);

			if (decorated == false)
			{
				SetSingleGraphicView();
				return;
			}

			SetComplexGraphicView();
		}

		public void SetComplexGraphicView()
		{
			// The method needs at least two selected items. The first one's flag is set false and
			// then true, so it changes even when it was already true.
			if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 2) return;

			XElement xml = MasterDesignViewModel.GetInstance().SelectedDocument[0];
			List<XElement> groupedMembers = GroupedGraphicUtility.GetGroupElemnets();

			if (groupedMembers.Count > 0)
			{
				_prevPoint.X *= -1;
				_prevPoint.Y *= -1;
			}

			XElementUtility.SetXElementIsDecorate(xml, false);
			XElementUtility.SetXElementIsDecorate(xml, true);
		}

		public void SetSingleGraphicView()
		{
			// The method continues only when exactly one group member is reported, or exactly one
			// item is selected.
			if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1) return;

			XElement xml = MasterDesignViewModel.GetInstance().SelectedDocument[0];

			List<XElement> groupedMembers = GroupedGraphicUtility.GetGroupElemnets();
			XElement groupElement = XElementUtility.GetGroupElement(xml);

			bool isValid = false;
			if (groupedMembers.Count == 1)
			{
				isValid = true;
			}
			else if (MasterDesignViewModel.GetInstance().SelectedDocument.Count == 1)
			{
				isValid = true;
			}
			if (isValid == false) return;

			// The group is decorated and _prevPoint is negated, so the current mouse-up does not
			// count as a repeat click.
			if ((groupedMembers.Count > 0) && (null != groupElement))
			{
				XElementUtility.SetXElementIsDecorate(groupElement, true);
				_prevPoint.X *= -1;
				_prevPoint.Y *= -1;
			}

			// Toggling the flag off and then on forces a change on the first selected item even if
			// it was already decorated.
			XElementUtility.SetXElementIsDecorate(xml, false);
			XElementUtility.SetXElementIsDecorate(xml, true);
		}

		/// <summary>
		/// This is called on Loaded, on render-transform changes and on PenColor or PenThickness
		/// changes. The base version draws nothing.
		/// </summary>
		public virtual void GenerateGraphicRender()
		{
		}

		public virtual void VisualizationGraphic()
		{
			GenerateGraphicRender();
		}

		/// <summary>
		/// The base version returns null, meaning it has no points.
		/// </summary>
		public virtual PointCollection GetGraphicPoints()
		{
			return null;
		}

		public bool IsMultiSelectedMode()
		{
			var result = false;

			// Multi-select mode is on when the view model reports multi-selection or when Shift is
			// held.
			if (MasterDesignViewModel.GetInstance().IsMultiSelected() ||
				 KeyInputUtility.IsShiftDown())
				result = true;

			return result;
		}

		////////////////////////////////////////////////////////////////////////
		/// Event Handlers for DependencyProperties
		///
		private static DependencyProperty Register<PropetyType, OwnerType>(string name, PropertyChangedCallback callback)
		{
			// The metadata has only a callback, so the default is the type's default value.
			return DependencyProperty.Register(name, typeof(PropetyType), typeof(OwnerType), new FrameworkPropertyMetadata(callback));
		}

		public bool ShowResizeAdornerTrigger
		{
			set { SetValue(ShowResizeAdornerTriggerProperty, value); }
			get { return (bool)GetValue(ShowResizeAdornerTriggerProperty); }
		}
		private static void OnUpdateShowResizeAdornerTrigger(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as Graphic).TransitionAdorner(args);
		}

		protected virtual void TransitionAdorner(DependencyPropertyChangedEventArgs args)
		{
			// Edit decoration is cleared before normal decoration is set, which moves the item
			// back from editing to the normal adorner.
			XElementUtility.SetXElementIsEditDecorate(this.DataContext as XElement, false);
			XElementUtility.SetXElementIsDecorate(this.DataContext as XElement, true);
		}

		public double PenThicknessScale
		{
			set { SetValue(PenThicknessScaleProperty, value); }
			get { return (double)GetValue(PenThicknessScaleProperty); }
		}
		public Color PenColor
		{
			set { SetValue(PenColorProperty, value); }
			get { return (Color)GetValue(PenColorProperty); }
		}
		public double PenThickness
		{
			set { SetValue(PenThicknessProperty, value); }
			get { return (double)GetValue(PenThicknessProperty); }
		}
		/// <summary>
		/// Only PenColor and PenThickness are wired to this redraw.
		/// </summary>
		private static void OnRenderPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as Graphic).GenerateGraphicRender();
		}
		private static void OnVisualizationPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			// As the setter does for code: a hidden graphic takes no clicks (nor does a locked one).
			(obj as Graphic).IsEnabled = (bool)args.NewValue && !(obj as Graphic).LockingGraphic;
			(obj as Graphic).VisualizationGraphic();
		}
	} // class Graphic
}
