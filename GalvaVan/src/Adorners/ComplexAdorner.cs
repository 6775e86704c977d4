using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalvaVan.Adorners
{
	using Chromes = GalvaVan.Chromes;

	/// <summary>
	/// Designer item adorner.
	/// </summary>
	public class ComplexAdorner : Adorner
	{
		private VisualCollection visuals;
		private Chromes.ComplexChrome chrome;


		/// <summary>
		/// Initializes a new instance of the <see cref="ComplexAdorner"/> class.
		/// </summary>
		/// <param name="designerItem">Designer item.</param>
		public ComplexAdorner(ContentControl designerItem)
			: base(designerItem)
		{
			// Snapping keeps the chrome's thin outline lines crisp at fractional positions.
			this.SnapsToDevicePixels = true;

			chrome = new Chromes.ComplexChrome();
			// The chrome binds to the designer item itself, so its handles read the item's size
			// and position through the data context.
			chrome.DataContext = designerItem;
			// Registering the chrome in a VisualCollection owned by this adorner makes it a visual
			// child; the overrides below must report it or it is never rendered or hit-tested.
			visuals = new VisualCollection(this);
			visuals.Add(chrome);
		}


		/// <summary>
		/// Arranges the override.
		/// </summary>
		/// <returns>The override.</returns>
		/// <param name="arrangeBounds">Arrange bounds.</param>
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			// The chrome is given the full adorned bounds so it overlays the item exactly.
			chrome.Arrange(new Rect(arrangeBounds));

			return arrangeBounds;
		}


		/// <summary>
		/// Gets the visual child.
		/// </summary>
		/// <returns>The VisualChild</returns>
		/// <param name="index">Index.</param>
		protected override Visual GetVisualChild(int index)
		{
			return visuals[index];
		}


		/// <summary>
		/// Gets the visual children count.
		/// </summary>
		/// <value>The visual children count.</value>
		protected override int VisualChildrenCount
		{
			get { return visuals.Count; }
		}
	}
}
