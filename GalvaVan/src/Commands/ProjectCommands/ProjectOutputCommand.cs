/*
 * Ctrl+P output command for the project browser, plus a copy command for browser selections.
 * Output is allowed only when nothing is being drawn, exactly one non-folder item is selected,
 * background printing has stopped and the shapes document is not empty. The public static
 * ExecuteOutput re-checks all of these except drawing, then picks the design page for the selected
 * item, pushes its shapes, resets the sheet, clears selection and decoration flags, and opens the
 * process window. CanExecute also re-attaches collection-change handlers on each call, so the
 * ICommand side hears about selection and design changes.
 */
using GalvaVan.ViewModel;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.GraphicTool;

namespace GalvaVan.Commands.ProjectCommands
{
    using GalvaVan.Collections;
    using GalvaVan.Thumbs;
    using System;

    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Input;

    /// <summary>
    /// Usable as a routed ExecutorCommand and as a plain ICommand; the routed handlers forward to
    /// the ICommand members with a null parameter.
    /// </summary>
    public class ProjectOutputCommand : ExecutorCommand, ICommand
    {
        /// <summary>
        /// Handlers last attached by CanExecute, kept so the next call can detach them before
        /// attaching fresh ones.
        /// </summary>
        private NotifyCollectionChangedEventHandler browseEvent;
        private NotifyCollectionChangedEventHandler designEvent;

        public ProjectOutputCommand()
            : base(Key.P, ModifierKeys.Control)
        {}

        /// <summary>
        /// Both change handlers only raise CanExecuteChanged, which prompts ICommand consumers to
        /// call CanExecute again.
        /// </summary>
        private void SelectionProject_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        private void DesignDocument_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            } 
        }

        /// <summary>
        /// The base call sets Handled to true, and only CanExecute is then replaced with the real
        /// answer.
        /// </summary>
        public override void OnCanExecute(object sender,CanExecuteRoutedEventArgs e) {
            base.OnCanExecute(sender,e);
            e.CanExecute = CanExecute(null);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Execute(null);
        }

        /// <summary>
        /// Subscriptions are refreshed only after the drawing check passes, so a call made during
        /// drawing leaves the previous handlers attached.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if(DrawCurvePanel.Instance.Drawing||DrawGraphicThumb.Instance.Drawing)
            {
                return false;
            }
            // Detaches from the current browse page's selection list; with no browse page, nothing
            // is detached and the new handler is not attached.
            if (browseEvent != null && MainWindowViewModel.GetInstance().BrowsePageViewModel != null)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.CollectionChanged -= browseEvent;
                browseEvent = null;
            }
            this.browseEvent = new NotifyCollectionChangedEventHandler(this.SelectionProject_CollectionChanged);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel != null)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.CollectionChanged += this.browseEvent;
            }

            if (designEvent != null)
            {
                MasterDesignDataModel.GetInstance().DesignDocument.CollectionChanged -= designEvent;
                designEvent = null;
            }
            this.designEvent = new NotifyCollectionChangedEventHandler(this.DesignDocument_CollectionChanged);
            MasterDesignDataModel.GetInstance().DesignDocument.CollectionChanged += this.designEvent;

            // Checks run in order and return false at the first failure; for example, two selected
            // items fail the count check even when both are files.
            bool result = false;
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                return result;
            }
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.Count != 1)
            {
                return result;
            }
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.Count != 1)
            {
                return result;
            }
            if (!MasterDesignDataModel.GetInstance().IsBackgroundPrintStop)
            {
                return result;
            }
            // Matches browser items whose PropertyId equals the single selected id; zero matches
            // and several matches both disable output.
            System.Collections.Generic.IEnumerable<BrowserItemInfo> info = from x in MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserItems
                                                                       where x.PropertyId == MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems[0]
                                                                       select x;
            // A folder selection or an empty shapes document also disables output.
            if (info.Count() == 1 && !info.ElementAt(0).IsFolderInfo && MasterDesignDataModel.GetInstance().ShapesDocument.Count > 0)
            {
                result = true;
            }
            return result;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ExecuteOutput();
        }

        /// <summary>
        /// The guards follow CanExecute, except that the drawing state is not checked and the item
        /// is found with FindInfo instead of a query.
        /// </summary>
        public static void ExecuteOutput()
        {
            BrowsePageViewModel context = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (context == null)
            {
                return;
            }
            if (context.SelectedItems.Count != 1)
            {
                return;
            }
            if (MasterDesignDataModel.GetInstance().ShapesDocument.Count < 1 || !MasterDesignDataModel.GetInstance().IsBackgroundPrintStop)
            {
                return;
            }
            BrowserItemInfo info = context.BrowserItems.FindInfo(context.SelectedItems[0]);
            if (info == null || info.IsFolderInfo)
            {
                return;
            }
            MainWindowViewModel mainViewModel = MainWindowViewModel.GetInstance();
            // An open design tab for the selected item is reused, the first one if several share
            // the DesignID; otherwise a new page view model is built from the id and is not added
            // to TabPageViewModels here.
            var designPages = from x in mainViewModel.TabPageViewModels
                              where x is DesignPageViewModel
                              select x;
            var samePages = from x in designPages
                            where (x as DesignPageViewModel).DesignID == info.PropertyId
                            select x;
            DesignPageViewModel designPageViewModel ;
            if (samePages.Count() > 0)
            {
                designPageViewModel = samePages.First() as DesignPageViewModel;
            }
            else
            {
                designPageViewModel = new DesignPageViewModel(info.PropertyId);
            }
            designPageViewModel.SendShapesDocument();
            var design = DataPool.DataPool.Instance.DesignProperties.FindProperty(designPageViewModel.DesignID);
            MasterDesignViewModel.GetInstance().SheetSize = design.DesignAreaSize;//シート用のサイズを再設定
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
            MasterDesignViewModel.GetInstance().SelectContextBar("");
            // Every shape in the shapes document has both decoration flags cleared before the
            // process window opens.
            foreach (var shape in MasterDesignDataModel.GetInstance().ShapesDocument)
            {
                XElementUtility.SetXElementIsDecorate(shape, false);
                XElementUtility.SetXElementIsEditDecorate(shape, false);
            }
            MasterDesignViewModel.GetInstance().ShowProcessWindow();
        }
    }

    /// <summary>
    /// Handles the standard Copy command for browser items.
    /// </summary>
    public class ProjectCopyCommand : ExecutorCommand
    {
        public ProjectCopyCommand()
            : base(ApplicationCommands.Copy)
        { }

        /// <summary>
        /// Enabled only when a browse page exists and reports selected items; the result is
        /// mirrored onto the Copy menu item.
        /// </summary>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistSelectedItems();
            MenuItemUtility.EnableMenuItemCopy(e.CanExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The previous copy list and any cut items are cleared before each currently selected
            // item is added, so only the latest selection is held for copying.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.CopyItems.Clear();
            MainWindowViewModel.GetInstance().BrowsePageViewModel.ClearCutItems();
            foreach (var item in MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.CopyItems.Add(item);
            }
        }
    }
}
