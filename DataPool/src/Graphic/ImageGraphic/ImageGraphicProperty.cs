/*
 * Holds settings for one image graphic: source path, pixel format and size, color inversion,
 * transparency and its color, and brightness, contrast and gamma, which start at the neutral 0, 0
 * and 1.0.
 */
using System.Windows;
using System.Windows.Media;
using DataPool.Common;

namespace DataPool.Graphic.ImageGraphic {
	/// <summary>
	/// x.propertyId: 图形の一意なID
	/// </summary>
	public class ImageGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public string OriginalImagePath { get; set; }
		public PixelFormat PixelFormat { get; set; }
		public Size Pixels { get; set; }
		public bool IsColorReversed { get; set; }	// 白黒反転
		public bool IsTransparent { get; set; }
		public Color TransparentColor { get; set; }
		public int Brightness { get; set; }
		public int Contrast { get; set; }
		public double Gamma { get; set; }
    	public ImageGraphicProperty()
		{
			PropertyId = -1;
			OriginalImagePath = "";
			PixelFormat = PixelFormats.Rgb24;
			Pixels = new Size(0, 0);
			IsColorReversed = false;
			IsTransparent = false;
			TransparentColor = Colors.White;
			Brightness = 0;
			Contrast = 0;
			Gamma = 1.0;
		}
		public IRWorksProperty Clone()
		{
			// Color.FromRgb rebuilds TransparentColor with alpha 255, so any other alpha is not
			// carried into the copy; the other members are value types or a string.
			return new ImageGraphicProperty {
				PropertyId = this.PropertyId,
				OriginalImagePath = this.OriginalImagePath,
				PixelFormat = this.PixelFormat,
				Pixels = this.Pixels,
				IsColorReversed = this.IsColorReversed,
				IsTransparent = this.IsTransparent,
				TransparentColor = Color.FromRgb(TransparentColor.R, TransparentColor.G, TransparentColor.B),
				Brightness = this.Brightness,
				Contrast = this.Contrast,
				Gamma = Gamma,
			};
		}
	}
}
