/*
 * Sets the zoom slider of an IFitCalculation so that the bordered content's width fills the scroll
 * viewer's viewport, then scrolls horizontally to a fixed offset.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GalvaVan.Commands.MultipurposeViewerCommands
{
	public class FitToWidthCommand : ICommand
	{
		private const double MARGIN = 200.0;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			IFitCalculation content = parameter as IFitCalculation;

			// The usable area is the viewport minus one scroll bar's thickness and 10 pixels of
			// padding on each axis; with a 1000-wide viewport and a 17-pixel bar, the width is
			// 973.
			var scrollViewerSize = new Size(content.ScrollViewer.ViewportWidth - SystemParameters.HorizontalScrollBarHeight - 10.0, content.ScrollViewer.ViewportHeight - SystemParameters.VerticalScrollBarWidth - 10.0);

			content.SliderValue = FitCalculation(scrollViewerSize, new Size(content.Border.Width, content.Border.Height));

			content.ScrollViewer.ScrollToHorizontalOffset(MARGIN - SystemParameters.HorizontalScrollBarHeight);

		}

		/// <summary>
		/// Fits the calculation.
		/// </summary>
		/// <returns>The calculation.</returns>
		/// <param name="parent">Parent.</param>
		/// <param name="child">Child.</param>
		private double FitCalculation(Size parent, Size child)
		{
			// Only widths are compared and the height is ignored: a 973-wide area and a 500-wide
			// border give a slider value of 1.946.
			return parent.Width / child.Width;
		}
	}
}
