using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.Commands;
using GalvaVan.Commands.CommonComands;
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
    /// view models call to open the program's windows. Its keys reach the commands through the
    /// bindings each page's Activate puts on it (ShortCutKeyUtility serves the graphic toolbar's
    /// window, which has none; here it would run each command twice).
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
            browse.Title = "Browse";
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

        /// <summary>
        /// The page every design tab shows (made when the first design tab shows it, once a design
        /// is open); it works on the design open in the master view models.
        /// </summary>
        public DesignPage DesignPage
        {
            get { return _designPage ?? (_designPage = new DesignPage()); }
        }

        private DesignPage _designPage;

        public ICommand SaveAllCommand { get; } = new ProjectSaveAllCommand();

        public ICommand XButtonCommand { get; } = new ProjectXButtonCommand();

        public ICommand HelpCommand { get; } = new HelpOpenCommand();

        private void mainTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != mainTab) return;
            BasePageViewModel page = mainTab.SelectedItem as BasePageViewModel;
            if (page == null) return;
            page.Activate(this);

            // Each page is kept for the program's life: the presenter that showed it before, left
            // out of the tab by a change of template, lets it go so the new one can show it.
            Release(page is DesignPageViewModel ? (UIElement)_designPage : BrowsePage);
            if (page is DesignPageViewModel)
            {
                // The design page is shown by the tab's template once the tab shows it.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    GraphicToolbar toolbar = GraphicToolbar.Instance;
                    toolbar.DesignPage = DesignPage;
                    // Activate took the mouse layer off the sheet before this page was known: the
                    // tool goes back to selection and its layer onto this page's sheet.
                    toolbar.InitializedSelect();
                    MasterDesignDataModel.GetInstance().OnMouseInputChanged();
                    toolbar.Owner = this;
                    Point position = DataPool.DataPool.Instance.AppSetting.LastDesignToolbarPosition;
                    toolbar.Left = position.X;
                    toolbar.Top = position.Y;
                    toolbar.Show();
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }
            else
            {
                GraphicToolbar.Instance.DesignPage = null;
                GraphicToolbar.Instance.Hide();
            }
        }

        private void Release(UIElement page)
        {
            ContentPresenter host = page == null ? null : VisualTreeHelper.GetParent(page) as ContentPresenter;
            if (host != null && !host.IsDescendantOf(mainTab)) host.Content = null;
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
            ExecutorCommand command = FindMenuCommand((string)((MenuItem)sender).Tag);
            if (command == null || !CanRun(command)) return;
            ICommand direct = command as ICommand;
            if (direct != null && !IsBound(command)) direct.Execute(null);
            else command.Command.Execute(null, this);
        }

        /// <summary>
        /// Nothing asks the commands behind plain menu items whether they can run, so each opened
        /// menu asks for its items.
        /// </summary>
        private void Menu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            foreach (MenuItem item in ((MenuItem)sender).Items.OfType<MenuItem>().Where(x => x.Tag is string))
            {
                ExecutorCommand command = FindMenuCommand((string)item.Tag);
                item.IsEnabled = command != null && CanRun(command);
            }
        }

        private ExecutorCommand FindMenuCommand(string key)
        {
            IFindCommand commands = mainTab.SelectedItem is DesignPageViewModel
                ? (IFindCommand)DesignCommandsGovernor.Instance
                : ProjectCommandsGovernor.GetInstance();
            return commands.FindCommand(key) ?? ProjectCommandsGovernor.GetInstance().FindCommand(key);
        }

        /// <summary>
        /// A project command asked for on a design tab has no binding there: one that is also an
        /// ICommand (Output, Close) runs by itself.
        /// </summary>
        private bool CanRun(ExecutorCommand command)
        {
            ICommand direct = command as ICommand;
            return direct != null && !IsBound(command) ? direct.CanExecute(null) : command.Command.CanExecute(null, this);
        }

        private bool IsBound(ExecutorCommand command)
        {
            return CommandBindings.Cast<CommandBinding>().Any(b => b.Command == command.Command);
        }

        private void Preferences_Click(object sender, RoutedEventArgs e)
        {
            new PreferenceDialog { Owner = this }.ShowDialog();
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            new AboutDialog { Owner = this }.ShowDialog();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            DesignPageViewModel shown = mainTab.SelectedItem as DesignPageViewModel;
            if (ProjectCloseUtility.IsSaveAllOK() && !ProjectCloseUtility.SaveCloseProjects(false))
            {
                e.Cancel = true;
                // Asking sent each tab's document to the master: the tab on screen takes its own back.
                if (shown != null)
                {
                    shown.SendShapesDocument();
                    MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument", "Items");
                }
                return;
            }
            // Projects cut in the browser and never pasted are deleted before the data pool is saved.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.CleanUpBrowser();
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
