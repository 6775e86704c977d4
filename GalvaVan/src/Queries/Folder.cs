/*
 * Creates, deep-copies, deletes and looks up project folders in the DataPool folder store. Copy
 * and Delete walk the folder tree recursively through each folder's Folders id list and hand its
 * projects to Project. Each created folder gets the current time as RefixDate.
 */
using System;
using System.Linq;

using GalvaVan.Common;
using DataPool;
using DataPool.Common;
using DataPool.Project;
using GalvaVan.Utilities;

namespace GalvaVan.Queries
{
    /// <summary>
    /// Folder(ProjectFolder) modification operations.
    /// </summary>
    class Folder
    {
        public static ProjectFolderProperty Create()
        {
            ProjectFolderProperty folder;

            folder = DataPool.DataPool.Instance.ProjectFolderProperties.AddProperty(-1);

            // When the store returns no folder, null is passed back to the caller.
            if (folder == null)
            {
                return null;
            }

            folder.RefixDate = DateTime.Now;

            return folder;
        }

        public static ProjectFolderProperty Copy( ProjectFolderProperty source )
        {
            ProjectFolderProperty folder = Create();

            // The candidate name is the "CopyName" entry of the "ProjectQuery" string table, a
            // space and the source name, so a source named "Plans" with an entry "Copy" gives
            // "Copy Plans". ProofreadFolderName then turns that candidate into the final name.
            folder.Name = ProjectFolder.ProofreadFolderName(
                            source.PropertyId,
                            new GalvaVan.Common.StringTableHolder( "ProjectQuery" ).Where( x => x.Key == "CopyName" ).First().Value 
                                    + " " + source.Name,
                            source.Name
                            );
            // The copy sits under the same parent as the source.
            folder.ParentFolder = source.ParentFolder;

            ProjectFolderProperty sub;

            foreach( int id in source.Folders )
            {
                // The recursive Copy gives the sub-copy the parent of its own source; the next
                // line moves it under the new folder.
                sub = Copy( Find( id ) );
                sub.ParentFolder = folder.PropertyId;

                folder.Folders.Add( sub.PropertyId );
            }

            ProjectProperty project;

            foreach( int id in source.Projects )
            {
                project = Project.Copy( Project.Find( id ) );

                // The copy's thumbnail is duplicated from the original project's id.
                project.ThumbnailId =
                    ThumbnailImageUtility.DuplicateThumbnail( "TorvaTroThumbs.dat", id );

                folder.Projects.Add( project.PropertyId );
            }

            return folder;
        }

        /// <summary>
        /// Removes subfolders first, then projects, and the folder itself last, so contents are
        /// gone before their folder.
        /// </summary>
        public static void Delete( ProjectFolderProperty folder )
        {
            foreach( int id in folder.Folders )
            {
                Delete( Folder.Find( id ) );
            }

            foreach( int id in folder.Projects )
            {
                Project.Delete( id );
            }

            DataPool.DataPool.Instance.ProjectFolderProperties.DeleteProperty( folder.PropertyId );
        }

        public static ProjectFolderProperty Find( int id )
        {
            return DataPool.DataPool.Instance.ProjectFolderProperties.FindProperty( id );
        }
    }
}
