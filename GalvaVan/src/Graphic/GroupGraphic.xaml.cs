/*
 * Code-behind for a Graphic subclass whose content is declared in its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GalvaVan.Graphic
{
    /// <summary>
    /// GroupGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class GroupGraphic : Graphic
    {
        public const string DefaultName = "Group";
        public const string TypeName = "GroupGraphic";

        public GroupGraphic()
        {
            // Loads the XAML-declared content; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
