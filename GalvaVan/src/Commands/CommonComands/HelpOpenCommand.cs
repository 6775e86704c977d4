/*
 * Opens the application's help file, found in the same folder as the running assembly, either
 * through this always-enabled command or by calling the static ShowHelp method directly.
 */
#region NAMESPACE

using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Forms;

using GalvaVan.Common;
using GalvaVan.Utilities;

#endregion

namespace GalvaVan.Commands.CommonComands
{
    public class HelpOpenCommand : ICommand
    {
        #region EVENT

        public event EventHandler CanExecuteChanged;

        #endregion

        #region FUNCTION
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ShowHelp();
        }

        public static void ShowHelp()
        {
            string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The file name is the "ChmFileName" entry of the "ChmFile" string table, and First
            // throws if that entry is missing.
            path += "\\" + new StringTableHolder("ChmFile").Where(x => x.Key == "ChmFileName").First().Value;
            Help.ShowHelp(new Control(), path);
        } 

        #endregion
    }
}
