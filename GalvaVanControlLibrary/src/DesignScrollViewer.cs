/*
 * Turns left-button presses, moves and releases over a design surface into shape selection. A
 * press finds the first ItemsControl inside the viewer and maps the clicked visual back to its
 * XElement item. It then edits the shared selection in MasterDesignViewModel, or clears it and
 * arms rubber-band mode when empty space is hit. Moves switch the mouse input mode between NON and
 * MULTI_SELECT depending on what lies under the pointer. A release selects by the multi-thumb's
 * rectangle, either whole shapes or curve anchors depending on the toolbar state. The handlers
 * share state through the fields, so they rely on press, move, release order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using System.Windows.Media;

namespace GalvaVan.ControlLibrary
{
	public class DesignScrollViewer : ScrollViewer
	{
		/// <summary>
		/// Starts true and is set by each press through UpdateIsHitDesignViewer; moves are ignored
		/// while it is false, and the next release puts it back to true, so a press outside the
		/// surface affects only that one press-release cycle.
		/// </summary>
		private bool _isHitDesignViewer = true;
		/// <summary>
		/// Found on each press and looked up lazily on move if still null; the hit test and the
		/// parent walk both work relative to this control.
		/// </summary>
		private ItemsControl _itemsControl;
		/// <summary>
		/// True only after a press that cleared the selection; the release uses it to decide
		/// whether to do rectangle selection, and moves clear it once anything is selected.
		/// </summary>
		private bool _multiMode;

		protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
		{
			base.OnPreviewMouseLeftButtonDown( e );
			if ( States.MouseInputState.Current() == States.MouseInputState.ZOOM )
				return;

			_multiMode = false;
			// The first ItemsControl found under this viewer is taken to hold the design items.
			_itemsControl = Utilities.FindChildrenUtility.Find( this, x => ( x is DependencyObject && x is ItemsControl ) ) as ItemsControl;			
			if ( _itemsControl == null )
				return;

			Point hitPoint = e.GetPosition( _itemsControl );
			DependencyObject obj = (DependencyObject)_itemsControl.InputHitTest( hitPoint );

			// This hit test is relative to the viewer itself, so clicks on scroll bars or other
			// chrome can be told apart from clicks on the surface.
			UpdateIsHitDesignViewer( e.GetPosition( this ) );
			if ( _isHitDesignViewer == false && obj == null )
				return;

			if ( obj != null && States.MouseInputState.Current() == States.MouseInputState.NON )
			{
				// Content elements such as text runs are not visuals, so the walk first climbs
				// their logical parents until a visual is reached.
				while ( obj is FrameworkContentElement )
					obj = ( obj as FrameworkContentElement ).Parent;

				ContentPresenter cp = null;
				// Walks visual parents up to the ItemsControl and keeps the last ContentPresenter
				// seen, which is the outermost one, the item container, not a presenter nested
				// inside an item template.
				do
				{
					if ( obj is ContentPresenter )
						cp = (ContentPresenter)obj;
					obj = VisualTreeHelper.GetParent( obj );
				}
				while ( obj != _itemsControl );

				if ( cp == null )
					return;

				XElement xml = _itemsControl.ItemContainerGenerator.ItemFromContainer( cp ) as XElement;
				if ( xml == DependencyProperty.UnsetValue )
					return;

				// Shift toggles the clicked item in or out of the selection; a plain click on an
				// unselected item replaces the selection; a plain click on an already selected
				// item changes nothing, so a multi-selection stays intact.
				if ( IsShiftDown() && IsContainedXElement( xml ) )
				{
					MasterDesignViewModel.GetInstance().RemoveSelectedDocument( xml );
				}
				else if ( IsShiftDown() && !IsContainedXElement( xml ) )
				{
					MasterDesignViewModel.GetInstance().AddSelectedDocument( xml );
				}
				else if ( !IsShiftDown() && !IsContainedXElement( xml ) )
				{
					MasterDesignViewModel.GetInstance().ClearSelectedDocument();
					MasterDesignViewModel.GetInstance().AddSelectedDocument( xml );
					MasterDesignDataModel.GetInstance().UnSelectedGroupDocument();
				}

				if ( MasterDesignViewModel.GetInstance().IsMultiSelected() )
					ChangeDesignContextBar();
				
			}
			else
			{				
				// Reached when nothing was hit on the surface, or when the mouse state is not NON;
				// the selection is emptied and the release will treat the drag as a rectangle
				// selection.
				MasterDesignViewModel.GetInstance().ClearSelectedDocument();
				ChangeDesignContextBar();
				Utilities.GraphicToolbarUtility.NotifyUpdateStates();
				_multiMode = true;
			}
		}

		protected override void OnPreviewMouseMove( MouseEventArgs e )
		{
			if ( States.MouseInputState.Current() == States.MouseInputState.ZOOM )
				return;

			if ( _isHitDesignViewer == false )
				return;

			if ( States.MouseInputState.Current() != States.MouseInputState.NON && States.MouseInputState.Current() != States.MouseInputState.MULTI_SELECT )
				return;

			// Any existing selection cancels rubber-band mode, so a later release does not
			// reselect by rectangle.
			int selectedCount = MasterDesignViewModel.GetInstance().SelectedDocument.Count;
			if ( selectedCount > 0 )
				_multiMode = false;

			if ( _itemsControl == null )
				_itemsControl = Utilities.FindChildrenUtility.Find( this, x => ( x is DependencyObject && x is ItemsControl ) ) as ItemsControl;
			
			if ( _itemsControl == null )
				return;

			Point hitPoint = e.GetPosition( _itemsControl );
			DependencyObject obj = (DependencyObject)_itemsControl.InputHitTest( hitPoint );

			// Looks up the UIElement kept for the given mode and makes it the mouse input element;
			// the return value is not used.
			Func<int, bool> changeMouseMode = delegate(int mode) {
							Dictionary.TypeDictionary<UIElement, int>.Instance.Create( mode );
							Utilities.MouseInputUtility.ChangeMouseInputUIElement( mode );
							return true;
							};

			if ( obj == null ) {
				changeMouseMode( States.MouseInputState.MULTI_SELECT );
				return;
			}

			// While a multi-thumb drag is running the mode stays MULTI_SELECT even when the
			// pointer passes over an item.
			Thumbs.MultiGraphicThumb thumb = Dictionary.TypeDictionary<UIElement, int>.Instance.Create( States.MouseInputState.Current() ) as Thumbs.MultiGraphicThumb;
			if ( thumb != null && thumb.IsDragging == true ) {
				changeMouseMode( States.MouseInputState.MULTI_SELECT );
				return;
			}

			changeMouseMode( States.MouseInputState.NON );
		}

		protected override void OnPreviewMouseLeftButtonUp( MouseButtonEventArgs e )
		{
			base.OnPreviewMouseLeftButtonUp( e );

			if ( _isHitDesignViewer == false ) {
				_isHitDesignViewer = true;
				return;
			}

			if ( States.MouseInputState.Current() != States.MouseInputState.NON && States.MouseInputState.Current() != States.MouseInputState.MULTI_SELECT )
				return;

			int shapes = MasterDesignDataModel.GetInstance().ShapesDocument.Count;
			// With no shapes in the document there is nothing to select, so the release returns
			// before _multiMode is reset.
			if ( shapes < 1 )
				return;

			int docs = MasterDesignViewModel.GetInstance().DocumentsCount();
			if ( docs < 1 ) {
				Utilities.SelectorUtility.Instance.UnSelectedAllItems();
				MasterDesignDataModel.GetInstance().UnSelectedGroupDocument();
			}

			if ( _multiMode == true && docs < 1 )
			{
				// The thumb's BoundsRect is the rectangle the user dragged out; it is reset after
				// use so the next drag starts from a fresh thumb.
				Thumbs.MultiGraphicThumb multiThumb = Dictionary.TypeDictionary<UIElement, int>.Instance.Create( States.MouseInputState.Current() ) as Thumbs.MultiGraphicThumb;
				if ( multiThumb == null )
					return;

				Rect bound = multiThumb.BoundsRect;
				if ( States.GraphicToolbarState.Current() == States.GraphicToolbarState.EDIT_POINT )
					SelectedMultiAnchorXElement( bound );
				else if ( States.GraphicToolbarState.Current() == States.GraphicToolbarState.SELECTION )
				{
					SelectedMultiXElement( bound );
					ChangeDesignContextBar();
				}

				multiThumb.InitializedMultiGraphicThumb();
			}

			if ( States.GraphicToolbarState.Current() == States.GraphicToolbarState.EDIT_POINT )
				Utilities.CurveGraphicUtility.SetMultiGraphicThumb();

			_multiMode = false;
		}

		private bool IsShiftDown()
		{
			return Utilities.KeyInputUtility.IsShiftDown();
		}

		private bool IsContainedXElement( XElement x )
		{
			return MasterDesignViewModel.GetInstance().SelectedDocument.Contains( x );
		}

		private void ChangeDesignContextBar()
		{
			// Count 0 gives an empty context, 1 gives the item's GraphicTypeName, and more gives
			// Multi, or Group when the first item belongs to a group whose wrapped element count
			// equals the selection count, for example all 3 members of a 3-shape group.
			string ctx = "";
			int cnt = MasterDesignViewModel.GetInstance().DocumentsCount();
			if ( cnt == 1 )
			{
				XElement xml = MasterDesignViewModel.GetInstance().SelectedDocument[0];
				ctx = xml.Attribute( "GraphicTypeName" ).Value.ToString();
			}
			else if ( cnt > 1 )
			{
				ctx = Dictionary.GraphicContextBarDictionary.Instance.Multi;
				XElement xml = MasterDesignViewModel.GetInstance().SelectedDocument[0];
				if ( Utilities.XElementUtility.IsGrouping( xml ) )
				{
					XElement xgrp = Utilities.XElementUtility.GetGroupElement( xml );
					if ( xgrp != null && cnt == Utilities.XElementUtility.GetGroupWrapedElments( xgrp ).Count )
						ctx = Dictionary.GraphicContextBarDictionary.Instance.Group;
				}
			}

			MasterDesignViewModel.GetInstance().SelectContextBar( ctx );
		}

		private void SelectedMultiXElement( Rect bound )
		{
			// Iterates over a copy of the shapes list while the selection is being added to.
			List<XElement> gs = new List<XElement>( MasterDesignDataModel.GetInstance().ShapesDocument );
			SelectGraphicMode( gs, bound );
		}

		private void SelectGraphicMode( List<XElement> graphics, Rect bound )
		{
			foreach ( XElement xml in graphics )
			{
				if ( JudegeContainBound( bound, xml ) )
					MasterDesignViewModel.GetInstance().AddSelectedDocument( xml );
			}

			foreach ( XElement xml in MasterDesignViewModel.GetInstance().SelectedDocument )
			{
				// Only elements carrying both decorate attributes are switched to decorated.
				if ( xml.Attribute( "IsEditDecorate" ) != null && xml.Attribute( "IsDecorate" ) != null )
					Utilities.XElementUtility.SetXElementIsDecorate( xml, true );
			}

			List<XElement> groups = Utilities.GroupedGraphicUtility.GetGroupElemnets();
			// With exactly one group in the document, the group itself is decorated when the
			// selection count matches its member count.
			if ( groups.Count == 1 )
			{
				List<XElement> eles = Utilities.XElementUtility.GetGroupWrapedElments( groups[0] );
				if ( eles.Count == MasterDesignViewModel.GetInstance().SelectedDocument.Count )
					Utilities.XElementUtility.SetXElementIsDecorate( groups[0], true );				
			}
		}

		private void SelectedMultiAnchorXElement( Rect bound )
		{
			IEnumerable<XElement> cs = from x in MasterDesignDataModel.GetInstance().ShapesDocument
									where x.Name.LocalName == "CurveGraphic"
									select x;
			SelectAnchorMode( new List<XElement>( cs ), bound );
		}

		private void SelectAnchorMode( List<XElement> crvGraphics, Rect bound )
		{
			// Anchor positions are stored relative to their curve, so each anchor's top-left is
			// offset by the curve's top-left before testing; a curve at (100,50) with an anchor at
			// (10,20) tests the point (110,70).
			Func<Point,XElement,Rect,bool> judgeContained = delegate(Point origin, XElement element, Rect rect ) {
				Point anchorpoint = Utilities.XElementUtility.GetXElementTopLeft( element );
				anchorpoint.Offset( origin.X, origin.Y );
				return rect.Contains( anchorpoint );
			};

			List<XElement> anchors = new List<XElement>();
			int crvcount = crvGraphics.Count;
			// Scans the curves from the end of the list backwards and handles only the first one
			// whose boundary overlaps the rectangle; both paths below end with break.
			for ( int index = crvcount; index > 0; index-- )
			{
				int cnt = index - 1;
				Rect result = Rect.Intersect( Utilities.XElementUtility.CalcuateXBoundary( crvGraphics[cnt] ), bound );
				// Rect.Intersect returns Rect.Empty when the two rectangles do not overlap.
				if ( result == Rect.Empty )
					continue;

				IEnumerable<XElement> ancs = from anc in crvGraphics[cnt].Descendants( "AnchorPoints" )
											 where judgeContained(Utilities.XElementUtility.GetXElementTopLeft(crvGraphics[cnt]), anc, bound)
											 select anc;

				MasterDesignViewModel.GetInstance().AddSelectedDocument( crvGraphics[cnt] );
				
				foreach ( XElement xanc in ancs )
				{
					anchors.Add( xanc );
				}
				
				Utilities.CurveGraphicUtility.DragSelectMode = true;
				if ( ancs.Count() >= 1 )
					break;

				// When the overlapping curve has no anchor inside the rectangle, the context bar
				// is switched to AnchorPoints before leaving the loop.
				MasterDesignViewModel.GetInstance().SelectContextBar( "AnchorPoints" );
				break;
			}

			if ( MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1 )
				return;

			// From the release path the selection was empty beforehand, so the first selected
			// element is the curve added in the loop.
			Utilities.SelectorUtility.Instance.StayGraphicItems(
							MasterDesignViewModel.GetInstance().SelectedDocument[0] );

			if ( Utilities.SelectorUtility.Instance.GraphicItems.Count < 1 )
				return;

			CurveGraphic curveGraphic = Utilities.SelectorUtility.Instance.GraphicItems[0] as CurveGraphic;
			// The curve leaves normal decoration and enters anchor-edit decoration before its
			// anchor list is rebuilt.
			Utilities.XElementUtility.SetXElementIsDecorate( MasterDesignViewModel.GetInstance().SelectedDocument[0], false );
			Utilities.XElementUtility.SetXElementIsEditDecorate( MasterDesignViewModel.GetInstance().SelectedDocument[0], true );
			Utilities.SelectorUtility.Instance.AddSelectedItem( (Graphic.Graphic)curveGraphic );
			curveGraphic.selectAnchor.Clear();
			// A curve drawn anew by the sheet has no anchor list yet; the edit chrome shows the
			// listed anchors and selects those kept in SelectedAnchors below.
			curveGraphic.CreateAnchorList();
			curveGraphic.ActiveHittestPath();

			Utilities.SelectorUtility.Instance.ClearGraphicItems();

			// Clearing the old list before replacing it also empties it for any other code still
			// holding that same list object.
			if ( Utilities.SelectorUtility.Instance.SelectedAnchors != null )
				Utilities.SelectorUtility.Instance.SelectedAnchors.Clear();
			Utilities.SelectorUtility.Instance.SelectedAnchors = null;
			Utilities.SelectorUtility.Instance.SelectedAnchors = anchors;
		}

		private bool JudegeContainBound( Rect bound, XElement xml )
		{
			bool result = false;
			Rect xbound = Utilities.XElementUtility.CalcuateXBoundary( xml );
			// Rect.Contains with a rectangle requires full containment, so shapes only partly
			// inside the rubber band are not selected.
			if ( bound.Contains( xbound ) )
				result = true;

			return result;
		}

		private void UpdateIsHitDesignViewer( Point p )
		{
			DependencyObject obj = (DependencyObject)this.InputHitTest( p );
			// A null hit leaves the previous value unchanged.
			if ( obj == null )
				return;

			string obj2string = obj.ToString();
			// A click counts as on the design surface when the hit element's type name contains
			// Border; anything else, such as scroll bar parts, counts as outside.
			if ( obj2string.Contains( "Border" ) ) {
				_isHitDesignViewer = true;
				return;
			}

			_isHitDesignViewer = false;
		}
		
	}
}
