/*
 * Sets the thread culture from the data pool's language preference, shows a splash that runs the
 * start-up work, and carries the last import folder and file type between the data pool and the
 * current user's registry. If culture setup fails, the constructor shuts the application down and
 * leaves Splash null, and both the startup and exit handlers check for that before touching the
 * data pool. At startup the registry values are read into the two public properties and then
 * copied into the app settings. At exit the settings are copied back into those properties and
 * written to the registry.
 */
using Microsoft.Win32;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;


namespace TorvaTro
{
    /// <summary>
    /// Application.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The key path below HKEY_CURRENT_USER, one segment per field, followed by the two value
        /// names under its last key. Load and save both walk this path in the same order.
        /// </summary>
        string regKeyNameSoftware = "Software";
        string regKeyNameWelsalioDG = "Welsalio DG Corporation";
        string regKeyNameTorvaTro = "TorvaTro";
        string regKeyNameFolder = "Folder";
        string regValueNameImportFolder = "Import";
        string regValueNameImportType = "ImportType";

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public App()
        {
            CultureInfo userCulture;

            try
            {
                // Any exception here lands in the catch below, whether it comes from the
                // preference lookup or from an unknown culture name.
                userCulture = new CultureInfo(DataPool.DataPool.Instance.Preference.Language);
                // A fresh NumberFormatInfo is culture-independent, so text follows the language
                // while numbers keep invariant separators, for example 1.5 rather than 1,5 under a
                // comma-decimal language.
                userCulture.NumberFormat = new NumberFormatInfo();
                System.Threading.Thread.CurrentThread.CurrentCulture = userCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = userCulture;
            }
            catch
            {
                // Returning before the splash is created leaves Splash null.
                Shutdown();
                return;
            }

            GalvaVan.Common.InitOperation initOperation = new GalvaVan.Common.InitOperation();
            SplashWindow splash = new SplashWindow(initOperation);
            splash.Show();
            Splash = splash;
        }


        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The import folder and file type kept in the registry seed the ones the import dialog uses.
            if (Splash == null) return;
            LoadSettingsFromRegistry();
            var setting = DataPool.DataPool.Instance.AppSetting;
            int fileType;
            // A missing or empty registry value leaves the saved folder as it was.
            if (!string.IsNullOrEmpty(ImportFolderPath)) setting.LastFolderOnImport = ImportFolderPath;
            // Only text that parses as an integer replaces the file type: "3" sets 3, while null
            // or "abc" keeps the current value.
            if (int.TryParse(ImportFileType, out fileType)) setting.LastFileTypeOnImport = fileType;
        }

        // アプリケーション終了イベント.
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (Splash == null) return;
            var setting = DataPool.DataPool.Instance.AppSetting;
            // A null folder becomes an empty string because RegistryKey.SetValue rejects null.
            // With the ToString call below, both values written are non-null.
            ImportFolderPath = setting.LastFolderOnImport ?? "";
            // Stored as decimal text so that int.TryParse at startup reads it back.
            ImportFileType = setting.LastFileTypeOnImport.ToString();
            SaveSettingsToRegistry();
        }

        /// <summary>
        /// The splash the constructor shows; null when it shut the application down first, and
        /// then the data pool is not there to read or save.
        /// </summary>
        private SplashWindow Splash { get; set; }

        // 外部設定項目.
        public string ImportFolderPath
        {
            set;
            get;
        }
        public string ImportFileType
        {
            set;
            get;
        }


        /// <summary>
        /// Reads HKCU\Software\Welsalio DG Corporation\TorvaTro\Folder. If any key on that path is
        /// missing, both properties keep their current values. A value that is not a string comes
        /// back as null.
        /// </summary>
        void LoadSettingsFromRegistry()
        {
            RegistryKey keySw = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regKeyNameSoftware);
            if (keySw != null)
            {
                RegistryKey keyRd = keySw.OpenSubKey(regKeyNameWelsalioDG);
                if (keyRd != null)
                {
                    RegistryKey keyRw = keyRd.OpenSubKey(regKeyNameTorvaTro);
                    
                    if (keyRw != null)
                    {
                        RegistryKey keyFolder = keyRw.OpenSubKey(regKeyNameFolder);

                        if (keyFolder != null)
                        {
                            ImportFolderPath = keyFolder.GetValue(regValueNameImportFolder) as string;
                            ImportFileType = keyFolder.GetValue(regValueNameImportType) as string;


                            // Keys are closed innermost first, and each only if it was opened.
                            keyFolder.Close();
                        }


                        keyRw.Close();
                    }

                    keyRd.Close();
                }

                keySw.Close();
            }
        }

        void SaveSettingsToRegistry()
        {
            // Only the top key is opened for writing, and if it does not exist nothing is saved.
            // CreateSubKey below opens each deeper key, or creates it if missing, so the first
            // save builds the path that LoadSettingsFromRegistry later finds.
            RegistryKey keySw = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regKeyNameSoftware, true/* 書き込みを有効にする */);
            if (keySw != null)
            {
                RegistryKey keyRd = keySw.CreateSubKey(regKeyNameWelsalioDG);
                if (keyRd != null)
                {
                    RegistryKey keyRw = keyRd.CreateSubKey(regKeyNameTorvaTro);

                    if (keyRw != null)
                    {
                        RegistryKey keyFolder = keyRw.CreateSubKey(regKeyNameFolder);

                        if (keyFolder != null)
                        {
                            // Both values are written as strings, which the as-string reads at
                            // load accept.
                            keyFolder.SetValue(regValueNameImportFolder, this.ImportFolderPath);
                            keyFolder.SetValue(regValueNameImportType, this.ImportFileType);

                            keyFolder.Close();
                        }

                        keyRw.Close();
                    }

                    keyRd.Close();
                }

                keySw.Close();
            }
        }
    }
}
