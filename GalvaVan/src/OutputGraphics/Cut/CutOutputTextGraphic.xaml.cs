/*
 * Code-behind for a text graphic in cut output, which builds its XAML-declared content on
 * construction.
 */
using System.Windows;
using GalvaVan.Graphic.TextCore;

namespace GalvaVan.OutputGraphics.Cut
{
	/// <summary>
	/// CutOutputTextGraphic.xaml の相互作用ロジック
	/// </summary>
	public partial class CutOutputTextGraphic:CutOutputGraphic
	{
		#region 変数
		public const string DefaultName = "Text";
		public const string TypeName	= "TextGraphic";
		#endregion

		#region コンストラクタ
		public CutOutputTextGraphic()
		{
			// Loads the XAML-declared content.
			this.InitializeComponent();
		}
		#endregion
	}
}
