using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.IO.Compression;
using System.Xml.Serialization;
using DataPool.Project;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using Microsoft.Win32;
using TorvaTro.Package;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectImportCommand : ExecutorCommand
    {
        /// <summary>
        /// The folder beside the assembly that a package is unpacked into, as the plug-in tickets
        /// are.
        /// </summary>
        private const string IMPORT_FOLDER = @"\import\";

        public ProjectImportCommand ( ) : base ( )
        {
            _name = "Import";
        }

        public override void OnCanExecute ( object sender, CanExecuteRoutedEventArgs e )
        {
            // Projects are imported into the folder the browser shows.
            base.OnCanExecute ( sender, e );
            e.CanExecute = MainWindowViewModel.GetInstance ( ).BrowsePageViewModel != null;
        }

        /// <summary>
        /// Adds the projects of a project package (see ProjectExportCommand) to the current
        /// folder under new ids, with their thumbnails.
        /// </summary>
        public override void OnExecute ( object sender, ExecutedRoutedEventArgs e )
        {
            BrowsePageViewModel browsePageViewModel = MainWindowViewModel.GetInstance ( ).BrowsePageViewModel;
            if ( browsePageViewModel == null )
                return;
            ProjectFolderProperty current = Queries.Folder.Find ( browsePageViewModel.CurrentFolder.PropertyId );
            if ( current == null )
                return;

            OpenFileDialog dialog = new OpenFileDialog { Filter = ProjectExportCommand.PackageFileType ( ) };
            if ( dialog.ShowDialog ( MainWindowViewModel.GetInstance ( ).MainWindow ) != true )
                return;

            Reader.Excute ( dialog.FileName, IMPORT_FOLDER );
            string unpacked = Path.GetDirectoryName ( Assembly.GetExecutingAssembly ( ).Location ) + IMPORT_FOLDER;
            ProjectPasteCommand.TransitionUndoRedoList ( );
            try
            {
                // Each table's records go to the front of the pool's table, where the queries'
                // lookups find them before any record of the same id, and the projects are copied
                // from there under new ids; the unpacked records then leave the pool again.
                Dictionary<IList, IList> added = new Dictionary<IList, IList> ( );
                foreach ( PropertyInfo table in ProjectExportCommand.PackageTables ( ) )
                {
                    string file = unpacked + table.Name + ".xml";
                    if ( !File.Exists ( file ) )
                        continue;
                    IList pool = ProjectExportCommand.PoolTable ( table );
                    using ( FileStream fs = new FileStream ( file, FileMode.Open ) )
                    {
                        added[pool] = (IList)new XmlSerializer ( pool.GetType ( ) ).Deserialize ( fs );
                    }
                    for ( int i = 0; i < added[pool].Count; i++ )
                    {
                        pool.Insert ( i, added[pool][i] );
                    }
                }

                FileStream packedFile = File.Exists ( unpacked + TorvaTroThumsDatUtility.MAIN_THUMBSNAME )
                    ? new FileStream ( unpacked + TorvaTroThumsDatUtility.MAIN_THUMBSNAME, FileMode.Open ) : null;
                Hashtable packed = TorvaTroThumsDatUtility.GetHashTable ( packedFile );
                TorvaTroThumsDatUtility.Close ( packedFile );
                FileStream thumbsFile = TorvaTroThumsDatUtility.ReadOpen ( TorvaTroThumsDatUtility.MAIN_THUMBSNAME );
                Hashtable thumbs = TorvaTroThumsDatUtility.GetHashTable ( thumbsFile );
                TorvaTroThumsDatUtility.Close ( thumbsFile );

                IList projects;
                if ( added.TryGetValue ( DataPool.DataPool.Instance.ProjectProperties, out projects ) )
                {
                    foreach ( ProjectProperty project in projects )
                    {
                        ProjectProperty copy = Queries.Project.Copy ( project );
                        copy.Name = project.Name;
                        // A thumbnail from the package gets a new key in this program's file.
                        copy.ThumbnailId = packed.Contains ( project.ThumbnailId )
                            ? TorvaTroThumsDatUtility.AddElement ( thumbs, packed[project.ThumbnailId] as MemoryStream, "" ) : "";
                        current.Projects.Add ( copy.PropertyId );
                    }
                }

                foreach ( KeyValuePair<IList, IList> table in added )
                {
                    foreach ( object record in table.Value )
                    {
                        table.Key.Remove ( record );
                    }
                }

                thumbsFile = TorvaTroThumsDatUtility.CreateOpen ( TorvaTroThumsDatUtility.MAIN_THUMBSNAME );
                TorvaTroThumsDatUtility.Serialize ( thumbsFile, thumbs );
                TorvaTroThumsDatUtility.Close ( thumbsFile );
            }
            finally
            {
                Directory.Delete ( unpacked, true );
            }

            browsePageViewModel.UpdateBrowser ( );
        }
    }
}
