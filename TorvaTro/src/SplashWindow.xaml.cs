/*
 * Shows progress while an InitOperation runs the start-up work, then opens MainWindow on success
 * or shows the error. The Loaded handler starts the work, so it begins only after the window has
 * loaded. Progress from plug-in loading, the ink-mode check and the fixed steps all goes through
 * one handler.
 */
using GalvaVan.Common;
using System.Windows;

namespace TorvaTro
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        InitOperation _operation;

        public SplashWindow(InitOperation worker)
        {
            _operation = worker;
            _operation.Complete += _operation_Complete;
            InitializeComponent();
            this.Loaded += SplashWindow_Loaded;
        }

        void SplashWindow_Loaded(object sender, RoutedEventArgs e)
        {
            System.Action action = () =>
            {
                // This subscription stays in place after loading, unlike the ink one below.
                GalvaVan.PlugIn.PlugIn.Instance.workerChanged += new GalvaVan.PlugIn.PlugIn.WorkerHandler(Instance_workerChanged);
                GalvaVan.PlugIn.PlugIn.Instance.Load();

                GalvaVan.Utilities.UseMetalicInkUtility.WorkerHandler InstanceworkerChanged = new GalvaVan.Utilities.UseMetalicInkUtility.WorkerHandler(Instance_workerChanged);
                // Subscribed only around SetInkModeState, so its reports reach the window just
                // during that call.
                GalvaVan.Utilities.UseMetalicInkUtility.UseMetalicInkWorkerChanged += InstanceworkerChanged;
                GalvaVan.Utilities.UseMetalicInkUtility.SetInkModeState();
                GalvaVan.Utilities.UseMetalicInkUtility.UseMetalicInkWorkerChanged -= InstanceworkerChanged;

                Instance_workerChanged(95.0, "Check ApplicationDataFolder...");
                GalvaVan.Utilities.SpecialFolderUtility.CreateSpecialFolder(GalvaVan.Utilities.SpecialFolderUtility.WelsalioDGFolder());
                GalvaVan.Utilities.SpecialFolderUtility.CreateSpecialFolder(GalvaVan.Utilities.SpecialFolderUtility.TorvaTroFolder());
                Instance_workerChanged(100.0, "Complete");
            };

            _operation.Start(action);
        }

        void Instance_workerChanged(double parcent, string messeage)
        {
            // BeginInvoke queues the update on the window's thread, so this handler can be called
            // from any thread and returns without waiting for the update.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
            {
                this.progressBar1.Value = parcent;
                this.discription.Text = messeage;
            }));

            if (parcent == 100)
            {
                // After the final report, the caller is held for 300 ms before it continues.
                System.Threading.Thread.Sleep(300);
            }
        }

        void _operation_Complete(object sender, System.EventArgs e)
        {
            if (_operation.Completed)
            {
                // MainWindow is created before the splash closes, so the application still has a
                // window when the splash goes.
                var win = new MainWindow();
                this.Close();
                win.Show();
            }
            else
            {
                // On failure the splash stays open and no main window is created.
                MessageBox.Show(_operation.ErrorDescription, " Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
