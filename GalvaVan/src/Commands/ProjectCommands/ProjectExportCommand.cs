/*
 * Exports the projects selected on the browse page into one package file. Paste is enabled only
 * while items are selected and none of them is a folder. On export, the code first notes the
 * record count of every data-pool table. It then copies each selected project through the project
 * queries, which appends the reachable records to the pool. It moves those appended records back
 * out into one XML file per table, adding the projects' thumbnails and a list file, in a temporary
 * directory. The package writer runs with that directory as the current directory, which is then
 * restored and deleted.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Input;
using GalvaVan.Common;
using GalvaVan.Utilities;
using DataPool.Project;
using GalvaVan.Queries;
using Microsoft.Win32;
using TorvaTro.Package;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectExportCommand : ExecutorCommand
    {
        public ProjectExportCommand()
        {
            _name = "Export";
        }
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute starts false after the base call, so nothing selected means disabled.
            base.OnCanExecute(sender, e);
            e.CanExecute = false;

            BrowsePageViewModel bpvminstance = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (bpvminstance == null)
                return;
            if (bpvminstance.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
                // A single selected id that resolves to a folder disables export for the whole
                // selection.
                foreach (int resourceFolderId in bpvminstance.SelectedItems)
                {
                    ProjectFolderProperty findResourceFolder = Folder.Find(resourceFolderId);
                    if (findResourceFolder != null)
                    {
                        e.CanExecute = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Packs the selected projects into one project package: each table's records that the
        /// projects reach as &lt;table&gt;.xml, and their thumbnails as TorvaTroThumbs.dat.
        /// </summary>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            BrowsePageViewModel bpvminstance = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (bpvminstance == null || bpvminstance.SelectedItems.Count < 1)
                return;

            // One project gives the package its name.
            ProjectProperty first = Project.Find(bpvminstance.SelectedItems[0]);
            // The file name is filled in only for a single project that was found; otherwise the
            // user must type one.
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = PackageFileType(),
                FileName = (bpvminstance.SelectedItems.Count == 1 && first != null) ? first.Name : ""
            };
            // ShowDialog returns a nullable bool; both false and null count as cancel.
            if (dialog.ShowDialog(MainWindowViewModel.GetInstance().MainWindow) != true)
                return;

            // The projects are copied through the queries, so the records each table gains are
            // exactly the ones a project reaches; they are taken out again into the package.
            Dictionary<PropertyInfo, int> counts = PackageTables().ToDictionary(x => x, x => PoolTable(x).Count);
            foreach (int id in bpvminstance.SelectedItems)
            {
                ProjectProperty source = Project.Find(id);
                if (source == null)
                    continue;
                // The copy's name is set back to the source's, so the packed record carries the
                // original project name.
                Project.Copy(source).Name = source.Name;
            }

            // A random folder under the temp path keeps each export's files apart.
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(work);
            List<string> files = new List<string>();
            foreach (PropertyInfo table in counts.Keys)
            {
                IList pool = PoolTable(table);
                // The new list has the same runtime type as the table, so the serializer built for
                // that type below can write it.
                IList records = (IList)System.Activator.CreateInstance(pool.GetType());
                // Removing at the original count repeatedly takes the appended records in order
                // and shrinks the table back. For example, a count of 10 with a table now at 13
                // moves items 10, 11 and 12, leaving 10.
                while (pool.Count > counts[table])
                {
                    records.Add(pool[counts[table]]);
                    pool.RemoveAt(counts[table]);
                }
                // Tables that gained nothing from the copies produce no file and no list entry.
                if (records.Count == 0)
                    continue;
                using (FileStream fs = new FileStream(Path.Combine(work, table.Name + ".xml"), FileMode.Create))
                {
                    new XmlSerializer(pool.GetType()).Serialize(fs, records);
                }
                files.Add(table.Name + ".xml");

                // The packed projects' thumbnails go along under the keys the projects name.
                if (records is ProjectProperties)
                {
                    // The whole main thumbnail store is loaded into a hashtable and its file is
                    // closed before the packed subset is written.
                    FileStream thumbsFile = TorvaTroThumsDatUtility.ReadOpen(TorvaTroThumsDatUtility.MAIN_THUMBSNAME);
                    Hashtable thumbs = TorvaTroThumsDatUtility.GetHashTable(thumbsFile);
                    TorvaTroThumsDatUtility.Close(thumbsFile);
                    Hashtable packed = new Hashtable();
                    foreach (ProjectProperty project in records)
                    {
                        // Projects whose ThumbnailId is not in the store are packed without a
                        // thumbnail.
                        if (thumbs.Contains(project.ThumbnailId))
                            packed[project.ThumbnailId] = thumbs[project.ThumbnailId];
                    }
                    using (FileStream fs = new FileStream(Path.Combine(work, TorvaTroThumsDatUtility.MAIN_THUMBSNAME), FileMode.Create))
                    {
                        TorvaTroThumsDatUtility.Serialize(fs, packed);
                    }
                    files.Add(TorvaTroThumsDatUtility.MAIN_THUMBSNAME);
                }
            }
            // The list names every file written above, in the order written.
            using (FileStream fs = new FileStream(Path.Combine(work, LIST_NAME), FileMode.Create))
            {
                new XmlSerializer(typeof(List<string>)).Serialize(fs, files);
            }

            // The writer reads its list and the listed files from the working directory.
            string previous = Directory.GetCurrentDirectory();
            try
            {
                // Writer.Excute gets bare file names, so it resolves them against the working
                // directory set here.
                Directory.SetCurrentDirectory(work);
                Writer.Excute(dialog.FileName, LIST_NAME);
            }
            finally
            {
                // The finally block restores the directory and deletes the temporary files even if
                // the writer throws.
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(work, true);
            }
        }

        /// <summary>
        /// The list of the files packed, read by the package writer.
        /// </summary>
        private const string LIST_NAME = "list.xml";

        /// <summary>
        /// The file-dialog filter of project packages.
        /// </summary>
        internal static string PackageFileType()
        {
            // First throws if the ProjectPackage string table has no FileType entry.
            return new StringTableHolder("ProjectPackage").Where(x => x.Key == "FileType").First().Value;
        }

        /// <summary>
        /// The data pool's tables (every property that holds a list of records).
        /// </summary>
        internal static IEnumerable<PropertyInfo> PackageTables()
        {
            // The tables are found by reflection: every public property of DataPool whose type
            // implements IList. The snapshot, the extraction and the file names all follow this
            // set.
            return typeof(DataPool.DataPool).GetProperties().Where(x => typeof(IList).IsAssignableFrom(x.PropertyType));
        }

        internal static IList PoolTable(PropertyInfo table)
        {
            // The property is read from the DataPool singleton, so the list returned is the live
            // table.
            return (IList)table.GetValue(DataPool.DataPool.Instance, null);
        }
    }
}
