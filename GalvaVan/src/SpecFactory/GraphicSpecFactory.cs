/*
 * Looks up graphic-division plug-in tickets and builds WPF elements from the object names they
 * list. SearchTicket matches each given element against each ticket's UIElementType, stores the
 * matching ticket in Ticket and only then runs the callback. Because ContextBar reads Ticket, it
 * gives the bar for the element currently being handled. ToolButton instead scans every graphic
 * ticket for tool buttons whose ManagerName equals the type argument's name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.PlugIn;
using GalvaVan.PlugIn.PlugInTicket;
using GalvaVan.Dictionary;

namespace GalvaVan.SpecFactory
{
	/// <summary>
	/// グラフィック仕様書ファクトリクラス
	/// </summary>
	public class GraphicSpecFactory
	{
		#region instance指定あたり
		private static GraphicSpecFactory instance;
		private GraphicSpecFactory() { }
		/// <summary>
		/// Created on first read, and the same instance is returned on every later read.
		/// </summary>
		public static GraphicSpecFactory Instance
		{
			get
			{
				if( instance == null )
				{
					instance = new GraphicSpecFactory();
				}
				return instance;
			}
		}
		#endregion

		public PlugInTicket Ticket { get; set; }

		public void SearchTicket( List<UIElement> elements, Action<UIElement> action )
		{
			var tiketList =
				PlugIn.PlugIn.Instance.SearchDivisionTicket( PlugInDivision.GRAPHIC );

			foreach( var element in elements )
			{
				// The query is deferred and re-run by Count and ElementAt, so when several tickets
				// match, the first in list order is used.
				var search =
					from x in tiketList
					where ( x.Value.Body as PlugInTicketGraphicBody ).UIElementType == element.ToString()
					select x;

				// An element with no matching ticket is skipped; later elements are still
				// checked.
				if( search.Count() <= 0 ) { continue; }
				Ticket = search.ElementAt( 0 ).Value;
				action( element );
			}
		}

		public ObservableCollection<FrameworkElement> ToolButton<T>()
		{
			ObservableCollection<FrameworkElement> elements =
				new ObservableCollection<FrameworkElement>();

			var search_tool =
				from x in PlugIn.PlugIn.Instance.SearchDivisionTicket( PlugInDivision.GRAPHIC )
				from y in ( x.Value.Body as PlugInTicketGraphicBody ).ToolButtons
				where y.ManagerName == typeof( T ).Name
				select y;

			foreach( var item in search_tool )
			{
				// Adds one element per matching button, in ticket order and then button order.
				elements.Add( TypeDictionary<FrameworkElement, string>.Instance.Create( item.ObjectName ) );
			}

			return elements;
		}

		public FrameworkElement ContextBar
		{
			get
			{
				// Only the first context bar listed by the current ticket is used.
				string name =
					( Ticket.Body as PlugInTicketGraphicBody ).ContexrBars[ 0 ].ObjectName;

				return TypeDictionary<FrameworkElement, string>.Instance.Create( name );
			}
		}

		public List<UIElement> SelectedItems { get; set; }

		public void DrawCanvas( Canvas canvas, object obj_properties, Point offset, Action<object, UIElement> act )
		{
		}

		public void GenerateShapes( Canvas canvas, Point startPoint, string filename, List<UIElement> elements, int id )
		{
		}
	}
}
