using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalvaVan.Commands;
using GalvaVan.Commands.ProjectCommands;
using GalvaVan.ControlLibrary;
using GalvaVan.States;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using DataPool.App;

namespace TorvaTro
{
    /// <summary>
    /// The main window: the browse tab and one tab per open design, the menu, and the hooks the
    /// view models call to open the program's windows.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            MouseInputUtility.InitializeDictonary();
            MainWindowViewModel model = MainWindowViewModel.GetInstance();
            DataContext = model;
            InitializeComponent();

            model.MainWindow = this;
            ShowMessageUtility.MainWindow = this;
            Application.Current.MainWindow = this;
            model.IsMetalicUse = UseMetalicInkUtility.IsUse();
            model.MainTab = mainTab;

            MenuItemUtility.SetOpenAction(menuFile, ref MenuItemUtility.MenuItemFileOpen);
            MenuItemUtility.SetOpenAction(menuEdit, ref MenuItemUtility.MenuItemEditOpen);
            MenuItemUtility.SetOpenAction(menuHelp, ref MenuItemUtility.MenuItemHelpOpen);
            MenuItemUtility.SetEnableAction(menuSave, ref MenuItemUtility.MenuItemSaveEnable);
            MenuItemUtility.SetEnableAction(menuSaveAll, ref MenuItemUtility.MenuItemSaveAllEnable);
            MenuItemUtility.SetEnableAction(menuUndo, ref MenuItemUtility.MenuItemUndoEnable);
            MenuItemUtility.SetEnableAction(menuRedo, ref MenuItemUtility.MenuItemRedoEnable);
            MenuItemUtility.SetEnableAction(menuCut, ref MenuItemUtility.MenuItemCutEnable);
            MenuItemUtility.SetEnableAction(menuCopy, ref MenuItemUtility.MenuItemCopyEnable);
            MenuItemUtility.SetEnableAction(menuPaste, ref MenuItemUtility.MenuItemPasteEnable);
            MenuItemUtility.SetEnableAction(menuDelete, ref MenuItemUtility.MenuItemDeleteEnable);
            MenuItemUtility.SetEnableAction(menuSelectAll, ref MenuItemUtility.MenuItemSelectAllEnable);

            MasterDesignViewModel master = MasterDesignViewModel.GetInstance();
            master.ShowProcessWindow = () => new ProcessWindow { Owner = this }.ShowDialog();
            master.SetGrid = () =>
            {
                var dialog = new PreferenceDialog { Owner = this };
                dialog.SelectTabItem(1);
                dialog.ShowDialog();
            };
            ProjectNewCommand.ShowNewProjectDialog = () => new NewProject { Owner = this }.ShowDialog() == true;

            AppSetting setting = DataPool.DataPool.Instance.AppSetting;
            if (setting.LastMainWindowSize.Width > 0 && setting.LastMainWindowSize.Height > 0)
            {
                Left = setting.LastMainWindowPosition.X;
                Top = setting.LastMainWindowPosition.Y;
                Width = setting.LastMainWindowSize.Width;
                Height = setting.LastMainWindowSize.Height;
                WindowState = (WindowState)setting.LastMainWindowState;
            }

            BrowsePageViewModel browse = new BrowsePageViewModel();
            model.AddTabPage(browse);
            browse.InitializeBrowser();
            // BrowsePage binds its buttons in EndInit, so its DataContext is set between BeginInit and EndInit.
            BrowsePage = new BrowsePage();
            BrowsePage.BeginInit();
            BrowsePage.DataContext = browse;
            BrowsePage.EndInit();
            mainTab.SelectedIndex = 0;

            Activated += (sender, e) => ActivateDialogState.ActiveActionExecute();
        }

        /// <summary>
        /// The page shown on the browse tab.
        /// </summary>
        public BrowsePage BrowsePage { get; private set; }

        public ICommand SaveAllCommand { get; } = new ProjectSaveAllCommand();

        public ICommand XButtonCommand { get; } = new ProjectXButtonCommand();

        private void mainTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != mainTab) return;
            BasePageViewModel page = mainTab.SelectedItem as BasePageViewModel;
            if (page == null) return;
            page.Activate(this);

            if (page is DesignPageViewModel)
            {
                // The design page is made by the tab's template once the tab shows it.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    GraphicToolbar toolbar = GraphicToolbar.Instance;
                    toolbar.DesignPage = FindChildrenUtility.Find(mainTab, x => x is DesignPage) as DesignPage;
                    toolbar.Owner = this;
                    Point position = DataPool.DataPool.Instance.AppSetting.LastDesignToolbarPosition;
                    toolbar.Left = position.X;
                    toolbar.Top = position.Y;
                    toolbar.Show();
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        private void xButton_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement button = (FrameworkElement)sender;
            button.Visibility = button.DataContext is DesignPageViewModel ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Runs the command the item's Tag names, from the commands of the page shown now; the
        /// command bindings Activate put on this window carry it out.
        /// </summary>
        private void MenuCommand_Click(object sender, RoutedEventArgs e)
        {
            string key = (string)((MenuItem)sender).Tag;
            IFindCommand commands = mainTab.SelectedItem is DesignPageViewModel
                ? (IFindCommand)DesignCommandsGovernor.Instance
                : ProjectCommandsGovernor.GetInstance();
            ExecutorCommand command = commands.FindCommand(key) ?? ProjectCommandsGovernor.GetInstance().FindCommand(key);
            if (command != null && command.Command.CanExecute(null, this))
            {
                command.Command.Execute(null, this);
            }
        }

        private void Preferences_Click(object sender, RoutedEventArgs e)
        {
            new PreferenceDialog { Owner = this }.ShowDialog();
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            new AboutDialog { Owner = this }.ShowDialog();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            ShortCutKeyUtility.ShortCutKeyOperated(e);
            base.OnPreviewKeyDown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (ProjectCloseUtility.IsSaveAllOK() && !ProjectCloseUtility.SaveCloseProjects(false))
            {
                e.Cancel = true;
                return;
            }
            AppSetting setting = DataPool.DataPool.Instance.AppSetting;
            setting.LastMainWindowPosition = new Point(RestoreBounds.Left, RestoreBounds.Top);
            setting.LastMainWindowSize = RestoreBounds.Size;
            setting.LastMainWindowState = (int)WindowState;
            setting.LastDesignToolbarPosition = new Point(GraphicToolbar.Instance.Left, GraphicToolbar.Instance.Top);
            DataPool.DataPool.Instance.SaveDataPool();
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            GraphicToolbar.Instance.Close();
            Application.Current.Shutdown();
        }
    }
}
