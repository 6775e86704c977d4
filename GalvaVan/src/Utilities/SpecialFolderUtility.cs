/*
 * Builds paths under the machine-wide common application data folder and creates the user image
 * folder on demand. CreateSpecialFolder acts only when the folder is missing: it creates it and
 * opens it to full control for everyone, while an existing folder keeps its permissions.
 */
using System;
using System.IO;

namespace GalvaVan.Utilities
{
    public class SpecialFolderUtility
    {
        private const string USER_IMAGES = @"\user_images\";
        private const string COMPANY = @"\Roland DG Corporation";
        private const string APPLICATION = @"\TorvaTro";

        public static string UserImagesFolder() {

            // Returned with a trailing backslash, so callers can append file names directly.
            var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Roland DG Corporation\TorvaTro\user_images\";
            CreateSpecialFolder(path);
            return path;
        }

        public static string WelsalioDGFolder() {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + COMPANY;
        }

        public static string TorvaTroFolder() {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Roland DG Corporation\TorvaTro";
        }

        public static void CreateSpecialFolder(string path) {
            if (Directory.Exists(path) == false){
                Directory.CreateDirectory(path);
                FileAccessRuleUtility.FullAccess(path);
            }
        }
    }
}
