namespace GalvaVan.OutputGraphics.Print
{
	/// <summary>
	/// Base of the print output graphics, the counterpart of CutOutputGraphic. Its graphics are drawn
	/// by their own XAML and no caller sets a member of it, so it adds none to OutputGraphic.
	/// </summary>
	public class PrintOutputGraphic : OutputGraphic
	{
	}
}
