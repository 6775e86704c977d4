/*
 * Binds the WPF Redo routed command to the project browser's redo list. The command is disabled
 * when there is no browse page and otherwise enabled when IsExistRedoItems is true, with the Redo
 * menu item set to match. Executing it calls BrowsePageViewModel.Redo.
 */
using System.Windows.Input;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using DataPool.Common;
using DataPool.Graphic;
using DataPool.Graphic.VectorGraphic;
using DataPool.Graphic.ImageGraphic;
using DataPool.Process;
using DataPool.Product.Common;
using DataPool.Project;
using DataPool.Product.PrintAndCutProduct;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectRedoCommand : ExecutorCommand
    {
        public ProjectRedoCommand()
            : base(ApplicationCommands.Redo)
        {
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			// The base result is overwritten on both paths below.
			base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                // On this path the Redo menu item is left as it was.
                e.CanExecute = false;
                return;
            }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistRedoItems();
            MenuItemUtility.EnableMenuItemRedo(e.CanExecute);
        }


        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindowViewModel.GetInstance().BrowsePageViewModel.Redo();
        }
    }
}
